/*
 * Holds a color for a tk2d sprite on this object or a child and pushes it to the sprite only when
 * the value changes.
 */
using UnityEngine;

[ExecuteInEditMode()]
[RequireComponent(typeof(tk2dBaseSprite))]
public class tk2dSpriteColor : MonoBehaviour
{
    public Color color = Color.white;
    public Color defaultColor = Color.white;

    Color prevColor;
    tk2dBaseSprite sprite;

    void Start()
    {
        sprite = GetComponent<tk2dBaseSprite>();
        if (sprite == null)
        {
            sprite = GetComponentInChildren<tk2dBaseSprite>();
        }

        // defaultColor is applied at Start, but prevColor starts as all-zero clear, so any
        // non-clear color is pushed in the first LateUpdate and replaces it.
        sprite.color = defaultColor;
    }

    void OnEnable()
    {
        // On the first enable this runs before Start has cached the sprite, so only later
        // re-enables reapply the color.
        if (sprite != null)
        {
            sprite.color = color;
        }
    }

    void LateUpdate()
    {
        if (prevColor != color)
        {
            sprite.color = color;
        }
        prevColor = color;
    }
}
