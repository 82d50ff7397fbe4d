// Stand-in for 2D Toolkit's tk2dCamera: the viewport region it draws to.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public Vector4 viewportRegion;
}
