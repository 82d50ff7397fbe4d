/*
 * Holds a digit from 0 to 9 shown in a text mesh. Up and down presses step it with wraparound and
 * raise OnChangeDialNumberEvent, while SetNumber changes it without the event.
 */
using UnityEngine;

/// <summary>
/// 0から9の数字を上下ボタンで切り替えるダイアルのクラス.
/// </summary>
public class Dial : MonoBehaviour
{
    [SerializeField]
    private tk2dTextMesh numberText;
    [SerializeField]
    private tk2dButton upButton;
    [SerializeField]
    private tk2dButton downButton;

    public System.Action OnChangeDialNumberEvent;

    private int number;
    public int Number { get { return number; } }

    void Awake()
    {
        upButton.ButtonPressedEvent += OnPressedUpButton;
        downButton.ButtonPressedEvent += OnPressedDownButton;
        numberText.text = number.ToString();
    }

    /// <summary>
    /// 数字をセットする(変更イベントは呼ばない)
    /// </summary>
    public void SetNumber(int number)
    {
        this.number = number;
        numberText.text = number.ToString();
    }

    private void OnPressedUpButton(tk2dButton button)
    {
        ChangeNumber((number + 1) % 10);
    }

    private void OnPressedDownButton(tk2dButton button)
    {
        // Adding 9 instead of subtracting 1 keeps the result from going negative: from 0, (0 + 9)
        // % 10 is 9, whereas (0 - 1) % 10 is -1 in C#.
        ChangeNumber((number + 9) % 10);
    }

    private void ChangeNumber(int number)
    {
        SetNumber(number);
        if (OnChangeDialNumberEvent != null)
        {
            OnChangeDialNumberEvent();
        }
    }
}
