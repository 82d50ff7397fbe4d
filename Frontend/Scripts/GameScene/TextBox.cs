/*
 * A press opens the touch keyboard with the current text. Update polls it every frame, and once it
 * is done copies its text into the display, drops the keyboard and raises OnClosedKeyboardEvent
 * with the new string. KeyboardType affects only keyboards opened after it is set.
 */
using UnityEngine;

/// <summary>
/// 押すとキーボードを開いて文字を入力するテキストボックス
/// </summary>
[RequireComponent(typeof(tk2dButton))]
public class TextBox : MonoBehaviour
{
    [SerializeField]
    private tk2dTextMesh inputText;

    public System.Action<string> OnClosedKeyboardEvent;

    private string inputString = string.Empty;
    public string InputText { get { return inputString; } }

    private TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default;
    public TouchScreenKeyboardType KeyboardType
    {
        get { return keyboardType; }
        set { keyboardType = value; }
    }

    private TouchScreenKeyboard keyboard;

    private void Awake()
    {
        GetComponent<tk2dButton>().ButtonPressedEvent += OnPressedButton;
    }

    private void Update()
    {
        if (keyboard != null && keyboard.done)
        {
            inputString = keyboard.text;
            inputText.text = inputString;
            // Clearing the reference keeps a finished keyboard from being handled again on later
            // frames.
            keyboard = null;

            if (OnClosedKeyboardEvent != null)
            {
                OnClosedKeyboardEvent(inputString);
            }
        }
    }

    private void OnPressedButton(tk2dButton button)
    {
        keyboard = TouchScreenKeyboard.Open(inputString, keyboardType);
    }
}
