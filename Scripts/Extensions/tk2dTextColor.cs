using UnityEngine;

[ExecuteInEditMode()]
[RequireComponent(typeof(tk2dTextMesh))]
public class tk2dTextColor : MonoBehaviour
{
    public Color MainColor;
    private tk2dTextMesh textMesh;

    private Color prevColor;

    // Use this for initialization
    void Start ()
    {
        textMesh = GetComponent<tk2dTextMesh>();
    }
	
	// Update is called once per frame
	void LateUpdate ()
    {
        // prevColor starts all zero, so the first LateUpdate applies MainColor unless it is all
        // zero too.
        if( prevColor != MainColor )
        {
            textMesh.color = MainColor;
        }
        prevColor = MainColor;
    }
}
