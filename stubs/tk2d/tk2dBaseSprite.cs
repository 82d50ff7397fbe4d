// Stand-in for 2D Toolkit's sprites: tk2dBaseSprite, tk2dSprite and tk2dSlicedSprite. The sprite art is
// missing, so names stand for sprites: an id is a name's place in one shared list of names.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    private static readonly List<string> spriteNames = new List<string>();

    [SerializeField]
    private string spriteName = string.Empty;

    public Color color = Color.white;

    public Vector3 scale = Vector3.one;

    public int spriteId
    {
        get { return GetSpriteIdByName(spriteName); }
        set { spriteName = spriteNames[value]; }
    }

    public int GetSpriteIdByName(string name)
    {
        if (!spriteNames.Contains(name))
        {
            spriteNames.Add(name);
        }
        return spriteNames.IndexOf(name);
    }

    public void SetSprite(string newSpriteName)
    {
        spriteName = newSpriteName;
    }

    internal override string Shows()
    {
        string shown = "sprite " + spriteName + " " + color;
        if (scale.x != 1f || scale.y != 1f)
        {
            shown += string.Format(System.Globalization.CultureInfo.InvariantCulture, " scale {0:0.##},{1:0.##}", scale.x, scale.y);
        }
        return shown;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions;
}
