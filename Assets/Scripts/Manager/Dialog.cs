/*
 * Shows a title, a message and up to three buttons, each with its own label and stored callback.
 * SetDialogButton chooses which buttons are visible from flags. A press does not run its handler
 * directly: it passes it to the DialogManager singleton's HideDialog. Hide deactivates the object
 * and then runs the callback it is given.
 */
using UnityEngine;

/// <summary>
/// ダイアログを制御するクラス.
/// </summary>
public class Dialog : MonoBehaviour
{
	/// <summary>
	/// 表示するボタンの種類.
	/// </summary>
	[System.Flags]
	public enum eDialogType
	{
		/// <summary>
		/// Flags combine with |: Positive | Neutral is 5 and shows only those two buttons.
		/// </summary>
		None = 0,
		Positive = 1,
		Negative = 2,
		Neutral = 4
	}

	[SerializeField] tk2dTextMesh titleText;

	[SerializeField] tk2dTextMesh messageText;

	[SerializeField] tk2dButton positiveButton;

	[SerializeField] tk2dButton negativeButton;

	[SerializeField] tk2dButton neutralButton;

	[SerializeField] tk2dTextMesh positiveLabel;

	[SerializeField] tk2dTextMesh negativeLabel;

	[SerializeField] tk2dTextMesh neutralLabel;

	private System.Action positiveHandler;

	private System.Action negativeHandler;

	private System.Action neutralHandler;

	/// <summary>
	/// Awake needs all three button fields already set; GameMain fills them by reflection before
	/// the object becomes active.
	/// </summary>
	void Awake()
	{
		positiveButton.ButtonPressedEvent += OnPressedPositiveButton;
		negativeButton.ButtonPressedEvent += OnPressedNegativeButton;
		neutralButton.ButtonPressedEvent += OnPressedNeutralButton;
	}

	/// <summary>
	/// 指定された種類のボタンだけを表示する
	/// </summary>
	public void SetDialogButton(eDialogType type)
	{
		positiveButton.gameObject.SetActive((type & eDialogType.Positive) != 0);
		negativeButton.gameObject.SetActive((type & eDialogType.Negative) != 0);
		neutralButton.gameObject.SetActive((type & eDialogType.Neutral) != 0);
	}

	public void SetTitle(string title)
	{
		titleText.text = title;
	}

	public void SetMessage(string message)
	{
		messageText.text = message;
	}

	public void SetPositiveButton(string text, System.Action handler)
	{
		positiveLabel.text = text;
		positiveHandler = handler;
	}

	public void SetNegativeButton(string text, System.Action handler)
	{
		negativeLabel.text = text;
		negativeHandler = handler;
	}

	public void SetNeutralButton(string text, System.Action handler)
	{
		neutralLabel.text = text;
		neutralHandler = handler;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide(System.Action finished)
	{
		gameObject.SetActive(false);
		// finished is called without a null check, so callers must pass a delegate; it runs after
		// the object is inactive.
		finished();
	}

	//ボタンのイベントはダイアログを閉じてから呼び出す
	private void OnPressedPositiveButton(tk2dButton button)
	{
		// If SetPositiveButton was never called, the handler passed on is null.
		DialogManager.GetInstance().HideDialog(positiveHandler);
	}

	private void OnPressedNegativeButton(tk2dButton button)
	{
		DialogManager.GetInstance().HideDialog(negativeHandler);
	}

	private void OnPressedNeutralButton(tk2dButton button)
	{
		DialogManager.GetInstance().HideDialog(neutralHandler);
	}
}
