/*
 * Shows one modal dialog at a time from a DialogBuilder. Awake makes three hidden dialogs of
 * different sizes. ShowDialog picks one of them by the number of breaks in the message and turns
 * on a shield collider that blocks input underneath. Requests that arrive while a dialog is up are
 * pushed on a stack, and after each hide the newest one is shown, so queued dialogs come out
 * last-in first-out.
 */
using System.Collections.Generic;

using UnityEngine;

//ダイアログ表示->戻るボタンで操作を認めてはいけないために使用するモード
public class DialogManager : AbstractManager<DialogManager>
{
	[SerializeField] GameObject dialogParent;
	
	[SerializeField] GameObject dialogPrefab;
	
	[SerializeField] GameObject dialogOneLinePrefab;
	
	[SerializeField] GameObject dialogThreeLinePrefab;
	
	[SerializeField] BoxCollider shieldCollider;
	
	private Dialog dialog;
	
	private Dialog dialogOneLine;
	
	private Dialog dialogThreeLine;
	
	private Dialog activeDialog;
	
	private System.Action finishedHideEvent; 

	private Stack<DialogBuilder> builderStack;

	void Awake()
	{
		var obj = Instantiate(dialogPrefab) as GameObject;
		obj.AdoptedChild(dialogParent);
		dialog = obj.GetComponent<Dialog>();
		obj.SetActive(false);

		var obj2 = Instantiate(dialogOneLinePrefab) as GameObject;
		obj2.AdoptedChild(dialogParent);
		dialogOneLine = obj2.GetComponent<Dialog>();
		obj2.SetActive(false);

		var obj3 = Instantiate(dialogThreeLinePrefab) as GameObject;
		obj3.AdoptedChild(dialogParent);
		dialogThreeLine = obj3.GetComponent<Dialog>();
		obj3.SetActive(false);
		
		activeDialog = null;
		
		builderStack = new Stack<DialogBuilder>();

		shieldCollider.enabled = false;
	}
	
	public void ShowDialog(DialogBuilder builder)
	{
		//二重呼び出しの場合はスタックに積んで終了
		if(activeDialog != null)
		{
			builderStack.Push(builder);
			return;
		}
		
		activeDialog = dialog;

		//文字数・改行数(不正確)のみで大きさを決めてる・・・
		int numChangeLines = (builder.Message.Length - builder.Message.Replace("<br>", string.Empty).Length) / "<br>".Length;
		int numManualLines = (builder.Message.Length - builder.Message.Replace("\n", string.Empty).Length) / "\n".Length;
		int numFinalLine = numChangeLines+numManualLines;
		if(numFinalLine == 0)
		{
			activeDialog = dialogOneLine;
		}else if(numFinalLine < 3){
			activeDialog = dialogThreeLine;
		}
		
		activeDialog.SetDialogButton(builder.DialogType);
		activeDialog.SetTitle(builder.TitleText);
		activeDialog.SetMessage(builder.Message);
		activeDialog.SetPositiveButton(builder.PositiveText, builder.PositiveHandler);
		activeDialog.SetNegativeButton(builder.NegativeText, builder.NegativeHandler);
		activeDialog.SetNeutralButton(builder.NeutralText, builder.NeutralHandler);
		activeDialog.Show();
		
		shieldCollider.enabled = true;
	}
	
	public void HideDialog(System.Action finishedEvent)
	{
		// With no dialog shown, the call does nothing and finishedEvent is never invoked.
		if(activeDialog == null)
		{
			return;
		}
		this.finishedHideEvent = finishedEvent;
		activeDialog.Hide(FinishedHideDialog);
	}	

	private void FinishedHideDialog()
	{
		//終了イベントを呼び出して、消してから動かす
		if(finishedHideEvent != null)
		{
			// Runs while activeDialog is still set, so a ShowDialog made from this callback is
			// stacked and then popped just below.
			finishedHideEvent();
		}
		this.finishedHideEvent = null;
		
		activeDialog = null;
		
		//積んでいる場合には再度ダイアログを呼び出す
		if(builderStack.Count > 0)
		{
			ShowDialog(builderStack.Pop());
		}else{
			// The shield stays on until the stack is empty.
			shieldCollider.enabled = false;
		}
	}
}
