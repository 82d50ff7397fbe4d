/*
 * Keeps an on/off flag and shows onSpriteName or offSpriteName to match. A press flips the flag
 * and raises OnToggleEvent, while On and Off set it without the event. It starts off.
 */
using UnityEngine;

/// <summary>
/// 押すたびにオン・オフが切り替わるボタン
/// </summary>
[RequireComponent(typeof(tk2dButton))]
public class ToggleButton : MonoBehaviour
{
    [SerializeField]
    private string onSpriteName;

    [SerializeField]
    private string offSpriteName;

    public System.Action OnToggleEvent;

    private tk2dBaseSprite sprite;

    private bool isOn;
    public bool IsOn { get { return isOn; } }

    private void Awake()
    {
        sprite = GetComponent<tk2dBaseSprite>();
        GetComponent<tk2dButton>().ButtonPressedEvent += OnPressedButton;
        // Drawn in Awake so the sprite matches the initial off state before any press.
        UpdateSprite();
    }

    /// <summary>
    /// オンにする(切り替えイベントは呼ばない)
    /// </summary>
    public void On()
    {
        isOn = true;
        UpdateSprite();
    }

    /// <summary>
    /// オフにする(切り替えイベントは呼ばない)
    /// </summary>
    public void Off()
    {
        isOn = false;
        UpdateSprite();
    }

    private void UpdateSprite()
    {
        sprite.SetSprite(isOn ? onSpriteName : offSpriteName);
    }

    private void OnPressedButton(tk2dButton button)
    {
        isOn = !isOn;
        UpdateSprite();

        if (OnToggleEvent != null)
        {
            OnToggleEvent();
        }
    }
}
