/// <summary>
/// ダイアログに表示する内容を組み立てるクラス.
/// </summary>
public class DialogBuilder
{
	/// <summary>
	/// Title and message start as empty strings, while button texts and handlers stay null until
	/// their setter runs.
	/// </summary>
	private string titleText = string.Empty;

	private string message = string.Empty;

	private string positiveText;

	private System.Action positiveHandler;

	private string negativeText;

	private System.Action negativeHandler;

	private string neutralText;

	private System.Action neutralHandler;

	/// <summary>
	/// dialogType collects one flag per button setter. It starts as None, so a builder with no
	/// buttons asks for none to be shown.
	/// </summary>
	private Dialog.eDialogType dialogType = Dialog.eDialogType.None;

	/// <summary>
	/// タイトル文字列.
	/// </summary>
	public string TitleText
	{
		get { return titleText; }
	}

	/// <summary>
	/// 本文.
	/// </summary>
	public string Message
	{
		get { return message; }
	}

	/// <summary>
	/// 肯定ボタンの文字列.
	/// </summary>
	public string PositiveText
	{
		get { return positiveText; }
	}

	/// <summary>
	/// 肯定ボタンが押された時に呼ばれるイベント.
	/// </summary>
	public System.Action PositiveHandler
	{
		get { return positiveHandler; }
	}

	/// <summary>
	/// 否定ボタンの文字列.
	/// </summary>
	public string NegativeText
	{
		get { return negativeText; }
	}

	/// <summary>
	/// 否定ボタンが押された時に呼ばれるイベント.
	/// </summary>
	public System.Action NegativeHandler
	{
		get { return negativeHandler; }
	}

	/// <summary>
	/// 中立ボタンの文字列.
	/// </summary>
	public string NeutralText
	{
		get { return neutralText; }
	}

	/// <summary>
	/// 中立ボタンが押された時に呼ばれるイベント.
	/// </summary>
	public System.Action NeutralHandler
	{
		get { return neutralHandler; }
	}

	/// <summary>
	/// 表示するボタンの種類.
	/// </summary>
	public Dialog.eDialogType DialogType
	{
		get { return dialogType; }
	}

	/// <summary>
	/// Setters only store values; nothing is shown until another part of the program reads the
	/// properties.
	/// </summary>
	public void SetTitle(string title)
	{
		this.titleText = title;
	}

	public void SetMessage(string message)
	{
		this.message = message;
	}

	public void SetPositiveButton(string text, System.Action handler)
	{
		this.positiveText = text;
		this.positiveHandler = handler;
		// Flags are only added, never cleared. Calling SetPositiveButton twice keeps Positive set,
		// and the second text and handler replace the first.
		this.dialogType |= Dialog.eDialogType.Positive;
	}

	public void SetNegativeButton(string text, System.Action handler)
	{
		this.negativeText = text;
		this.negativeHandler = handler;
		// After both setters run, DialogType is Positive | Negative, which is 3.
		this.dialogType |= Dialog.eDialogType.Negative;
	}
}
