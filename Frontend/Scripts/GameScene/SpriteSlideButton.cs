/*
 * Each press moves to the next sprite name, wrapping back to the first, then raises
 * OnPressedButtonEvent, while SetSprite jumps to an index without the event. ActiveSpriteIndex
 * tells which name is shown.
 */
using UnityEngine;

/// <summary>
/// 押すたびにスプライトを順番に切り替えるボタン
/// </summary>
[RequireComponent(typeof(tk2dButton))]
public class SpriteSlideButton : MonoBehaviour
{
    /// <summary>
    /// 切り替えるスプライト名(PictureMatchingQuiz.eSpriteTypesの順)
    /// </summary>
    [SerializeField]
    private string[] spriteNames;

    public System.Action OnPressedButtonEvent;

    private tk2dBaseSprite sprite;

    private int activeSpriteIndex;
    public int ActiveSpriteIndex { get { return activeSpriteIndex; } }

    private void Awake()
    {
        sprite = GetComponent<tk2dBaseSprite>();
        GetComponent<tk2dButton>().ButtonPressedEvent += OnPressedButton;
    }

    /// <summary>
    /// 指定したスプライトを表示する(押下イベントは呼ばない)
    /// </summary>
    public void SetSprite(int index)
    {
        activeSpriteIndex = index;
        sprite.SetSprite(spriteNames[index]);
    }

    private void OnPressedButton(tk2dButton button)
    {
        // With four names, index 3 wraps to 0.
        SetSprite((activeSpriteIndex + 1) % spriteNames.Length);

        if (OnPressedButtonEvent != null)
        {
            OnPressedButtonEvent();
        }
    }
}
