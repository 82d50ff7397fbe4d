using UnityEngine;

/// <summary>
/// Needs a tk2dSlicedSprite on the same object. dimensions are reassigned every frame, so this
/// overrides other changes to them.
/// </summary>
public class tk2dSlicedDivision : MonoBehaviour {

    public float x;
    public float y;

    private tk2dSlicedSprite sprite;

	// Use this for initialization
	void Start () {
        sprite = gameObject.GetComponent<tk2dSlicedSprite>();
	}
	
	// Update is called once per frame
	void Update () {
        sprite.dimensions = new Vector2(x, y);
	}
}
