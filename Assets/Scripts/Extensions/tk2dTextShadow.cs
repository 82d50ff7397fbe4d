/*
 * Mirrors the text of another tk2d text mesh, sourceText, onto this one on enable and every frame,
 * including in the editor. The context menu entry runs the same copy by hand, and sourceText must
 * be assigned for any of these calls.
 */
using UnityEngine;

[ExecuteInEditMode()]
[RequireComponent( typeof( tk2dTextMesh ) )]
public class tk2dTextShadow : MonoBehaviour
{
    [SerializeField]
    private tk2dTextMesh sourceText;
    private tk2dTextMesh thisText;

    // Use this for initialization
    void Awake()
    {
        thisText = GetComponent<tk2dTextMesh>();
    }

    void OnEnable()
    {
        UpdateText();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateText();
    }

    [ContextMenu( "Update" )]
    public void UpdateText()
    {
        if (thisText.text != sourceText.text)
        {
            thisText.text = sourceText.text;
        }
    }
}
