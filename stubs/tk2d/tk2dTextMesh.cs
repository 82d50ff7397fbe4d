// Stand-in for 2D Toolkit's tk2dTextMesh: the text, colour and scale it shows.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = string.Empty;

    public Color color = Color.white;

    public Vector3 scale = Vector3.one;

    internal override string Shows()
    {
        return "\"" + text.Replace("\n", "\\n") + "\"";
    }
}
