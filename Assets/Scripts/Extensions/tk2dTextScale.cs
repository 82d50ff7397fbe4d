/*
 * Writes the serialized scale onto the tk2d text mesh on this object every frame, also in the
 * editor, while the text is enabled; a disabled text keeps its last scale.
 */
using UnityEngine;

[ExecuteInEditMode()]
[RequireComponent(typeof(tk2dTextMesh))]
public class tk2dTextScale : MonoBehaviour
{
    private tk2dTextMesh text;
    public Vector3 scale = Vector3.one;

    void Awake()
    {
        this.text = gameObject.GetComponent<tk2dTextMesh>();
    }

    void Update()
    {
        if (text != null && text.enabled)
        {
            text.scale = scale;
        }
    }
}
