/*
 * Switches the sprite on the same object by name, looking up its id in the sprite's collection.
 * The sprite is cached in Awake, so SetSpriteId needs Awake to have run.
 */
using UnityEngine;

[ExecuteInEditMode()]
[RequireComponent(typeof(tk2dBaseSprite))]
public class tk2dSpriteAnimationKey : MonoBehaviour
{
    private tk2dBaseSprite sprite;

    void Awake()
    {
        this.sprite = gameObject.GetComponent<tk2dBaseSprite>();
    }

    public void SetSpriteId( string spriteName)
    {
        sprite.spriteId = sprite.GetSpriteIdByName(spriteName);
    }
}
