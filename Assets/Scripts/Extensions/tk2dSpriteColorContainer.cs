/*
 * Writes one mainColor into a list of tk2dSpriteColor helpers every frame, skipping null entries.
 * Each helper then applies the color to its sprite only when it differs from its last value.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class tk2dSpriteColorContainer : MonoBehaviour
{
    [SerializeField]
    private tk2dSpriteColor[] colorObjects;

    [SerializeField]
    private Color mainColor = Color.white;

    void LateUpdate()
    {
        if (colorObjects == null)
        {
            return;
        }
        foreach (var colorObject in colorObjects)
        {
            if (colorObject == null)
            {
                continue;
            }

            colorObject.color = mainColor;
        }
    }
}
