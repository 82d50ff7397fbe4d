/*
 * Base for screens. Show and Hide store a completion callback and set a busy flag. Subclasses call
 * FinishedShow or FinishedHide once their transition is over, which clears the flag and fires the
 * stored callback.
 */
using UnityEngine;

/// <summary>
/// シーン制御の基底クラス.
/// </summary>
public class SceneBase : MonoBehaviour {
	protected System.Action finishedShowEvent;
	protected System.Action finishedHideEvent;
	protected bool isShowing;
	protected bool isHiding;
	
	/// <summary>
	/// シーン開始時に呼ばれます.
	/// </summary>
	/// <param name="finishedEvent">シーン開始時の演出が終了した時に呼ばれるイベント</param>
	public virtual void Show(System.Action finishedEvent) {
		// Overrides must call this before FinishedShow, or no callback is stored to fire.
		isShowing = true;
		finishedShowEvent = finishedEvent;
	}
	
	/// <summary>
	/// シーン開始時の演出が終了した時に呼ぶこと.
	/// 終了イベントを呼ぶ.
	/// </summary>
	protected void FinishedShow() {
		isShowing = false;
		if (finishedShowEvent != null) {
			finishedShowEvent();
		}
		// Clearing the callback after the call makes it fire at most once; a second FinishedShow
		// only resets the flag.
		finishedShowEvent = null;
	}
	
	/// <summary>
	/// シーン終了時に呼ばれます.
	/// </summary>
	/// <param name="finishedEvent">シーン終了時の演出が終了した時に呼ばれるイベント</param>
	public virtual void Hide(System.Action finishedEvent) {
		isHiding = true;
		finishedHideEvent = finishedEvent;
	}
	
	/// <summary>
	/// シーン終了時の演出が終了した時に呼ぶこと.
	/// </summary>
	protected void FinishedHide() {
		isHiding = false;
		if (finishedHideEvent != null) {
			finishedHideEvent();
		}
		finishedHideEvent = null;
	}
}
