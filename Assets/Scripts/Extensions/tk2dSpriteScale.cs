/*
 * Writes the serialized scale onto the tk2d sprite on this object every frame, also in the editor,
 * while the sprite is enabled; a disabled sprite keeps its last scale.
 */
using UnityEngine;

[ExecuteInEditMode()]
[RequireComponent(typeof(tk2dBaseSprite))]
public class tk2dSpriteScale : MonoBehaviour
{
    public Vector3 scale = Vector3.one;
    private tk2dBaseSprite sprite;

    void Awake()
    {
        this.sprite = gameObject.GetComponent<tk2dBaseSprite>();
    }

    void Update()
    {
        if (sprite != null && sprite.enabled)
        {
            sprite.scale = scale;
        }
    }
}
