/*
 * Transform helpers that work in local space. Reset returns a transform to zero local position,
 * identity rotation and unit scale, and SetX, SetY and SetZ each change one local position axis.
 */
using UnityEngine;

static public class TransformExtension
{
    public static void Reset( this Transform transform )
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    public static void SetX( this Transform transform, float x )
    {
        // Vector3 is a struct, so the position is copied, edited and written back; assigning
        // transform.localPosition.x directly does not compile.
        Vector3 p = transform.localPosition;
        p.x = x;
        transform.localPosition = p;
    }
    
    public static void SetY( this Transform transform, float y )
    {
        Vector3 p = transform.localPosition;
        p.y = y;
        transform.localPosition = p;
    }
    
    public static void SetZ( this Transform transform, float z )
    {
        Vector3 p = transform.localPosition;
        p.z = z;
        transform.localPosition = p;
    }
}
