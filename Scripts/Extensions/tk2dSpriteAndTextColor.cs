/*
 * Drives tk2dSpriteColor and tk2dTextColor helpers for the sprite and text on this object, or on
 * every descendant when IsAllChild is set, adding the helpers where they are missing. Reset
 * gathers them each time the component is enabled or when the context menu is used. LateUpdate
 * then writes SpriteColor and TextColor into them whenever those values change, and the helpers
 * apply the colors to their meshes.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class tk2dSpriteAndTextColor : MonoBehaviour 
{
    public bool IsSpriteChange = false;
    public bool IsTextChange = false;
    public bool IsAllChild = false;

    public Color SpriteColor = Color.white;
    public Color TextColor = Color.white;

    /// <summary>
    /// Rebuilt by Reset; textColors stays null until Reset collects text helpers.
    /// </summary>
    List<tk2dSpriteColor> spriteColors = new List<tk2dSpriteColor>();
    List<tk2dTextColor> textColors;

    /// <summary>
    /// These start black, so a non-black color is pushed in the first LateUpdate; a color that is
    /// black from the start is not pushed until it changes.
    /// </summary>
    Color prevSpriteColor = Color.black;
    Color prevTextColor = Color.black;

    void OnEnable()
    {
        Reset();
    }

    [ContextMenu( "ResetChilds" )]
    public void EditorReset()
    {
        Reset();
    }

	/// <summary>
	/// Unity also calls a public Reset when the component is added or reset in the editor, so
	/// collection runs then too.
	/// </summary>
	public void Reset() 
	{
	    if( IsAllChild == true )
        {
            if(IsSpriteChange == true )
            {
                spriteColors = new List<tk2dSpriteColor>();
                // Passing true includes inactive descendants, and the object itself is searched as
                // well.
                tk2dBaseSprite[] sprites = gameObject.GetComponentsInChildren<tk2dBaseSprite>( true );

                if( sprites == null )
                {
                    Destroy( this );
                    return;
                }

                foreach( var sprite in sprites )
                {
                    // ReliableGetComponent adds a tk2dSpriteColor only where none exists, so each
                    // found sprite ends up with one helper.
                    spriteColors.Add( sprite.gameObject.ReliableGetComponent<tk2dSpriteColor>() );
                }
            }

            if( IsTextChange == true )
            {
                textColors = new List<tk2dTextColor>();
                tk2dTextMesh[] texts = gameObject.GetComponentsInChildren<tk2dTextMesh>( true );

                if( texts == null )
                {
                    Destroy( this );
                    return;
                }

                foreach( var text in texts )
                {
                    textColors.Add( text.gameObject.ReliableGetComponent<tk2dTextColor>() );
                }
            }

        }
        else
        {
            // Text is checked first, so a missing text mesh destroys this component before the
            // sprite branch runs, even when IsSpriteChange is set.
            if( IsTextChange == true )
            {
                textColors = new List<tk2dTextColor>();
                tk2dTextMesh text = gameObject.GetComponent<tk2dTextMesh>();
                if( text == null )
                {
                    // Without the mesh it drives, the component removes itself.
                    Destroy( this );
                    return;
                }

                textColors.Add( gameObject.ReliableGetComponent<tk2dTextColor>() );
            }

            if( IsSpriteChange == true )
            {
                spriteColors = new List<tk2dSpriteColor>();
                tk2dBaseSprite sprite = gameObject.GetComponent<tk2dBaseSprite>();
                if( sprite == null )
                {
                    Destroy( this );
                    return;
                }
                
                spriteColors.Add( gameObject.ReliableGetComponent<tk2dSpriteColor>() );
            }
            
        }
	}
	
    void LateUpdate()
    {
        // Each helper gets the new color once per change rather than every frame.
        if( IsSpriteChange == true && prevSpriteColor != SpriteColor )
        {
            foreach( var spriteColor in spriteColors)
            {
                spriteColor.color = SpriteColor;
            }
            prevSpriteColor = SpriteColor;
        }

        if( IsTextChange == true && prevTextColor != TextColor )
        {
            foreach( var textColor in textColors )
            {
                textColor.MainColor = TextColor;
            }
            prevTextColor = TextColor;
        }
    }
}
