/*
 * Each frame, turns a rectangle given by top-left and bottom-right corners in native screen
 * coordinates, with y growing downward, into the tk2d camera's viewportRegion, whose y is measured
 * from the bottom. SetPositions changes the corners at runtime.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(tk2dCamera))]
public class tk2dClippedCamera : MonoBehaviour
{
    private enum eScaleMode
	{
		Height,
		Width,
        Visible
	}

    [SerializeField]
    private eScaleMode scaleMode;

    private tk2dCamera tkCamera;

    [SerializeField]
    private Vector2 topLeft = Vector2.zero;

    [SerializeField]
    private Vector2 bottomRight = Vector2.one;

    private Vector4 newRect = new Vector4();
    

	// Use this for initialization
	void Start () 
    {
        tkCamera = gameObject.GetComponent<tk2dCamera>();
	}
	
    public void SetPositions(Vector2 tl, Vector2 br)
    {
        topLeft = tl;
        bottomRight = br;
    }

	// Update is called once per frame
	void Update () 
    {
        // Corners become fractions of the native size here and are scaled back below, so x and
        // width end up as the corner values in native pixels.
        float x = topLeft.x / ApplicationManager.NativeScreenWidth;
        float y = topLeft.y / ApplicationManager.NativeScreenHeight;
        float w = (bottomRight.x - topLeft.x) / ApplicationManager.NativeScreenWidth;
        float h = (bottomRight.y - topLeft.y) / ApplicationManager.NativeScreenHeight;

        // With a screen height of 1920 and a native height of 960, the ratio is 2, scale is 0.5
        // and baseHeight is 960.
        float scale = 1f / (Screen.height / ApplicationManager.NativeScreenHeight);
        
        float baseHeight = Screen.height * scale;

        newRect.x = x * ApplicationManager.NativeScreenWidth;
        newRect.z = w * ApplicationManager.NativeScreenWidth;
        // Flips y to a bottom origin. With baseHeight 960, top 100 and bottom 500: y = 960 −
        // 960·(400/960 + 100/960) = 460, and height is 400.
        newRect.y = baseHeight - ( (h + y) * baseHeight );
        newRect.w = h * baseHeight;
        tkCamera.viewportRegion = newRect;
    }
}
