/*
 * Shows the clear screen. A jingle plays and the show step completes at once with no fade. The
 * clear effect's animation-finished callback then moves to the story scene, and leaving fades to
 * black before the hide callback runs.
 */
using UnityEngine;

/// <summary>
/// クリア画面を制御するクラス
/// </summary>
public class ClearScene : SceneBase {
	[SerializeField]
	private GameObject clearEffectObject;

	private AnimatorStateChecker clearEffectChecker;

	// Use this for initialization
	private void Start () {
		clearEffectChecker = clearEffectObject.GetComponent<AnimatorStateChecker>();
		clearEffectChecker.OnFinishedEvent = OnFinishedClearEffect;
	}
	
	private void OnFinishedClearEffect() {
		SceneManager.GetInstance().ChangeScene(SceneManager.eSceneType.Story);
	}

	public override void Show (System.Action finishedEvent)
	{
		// ジングル再生.
		SoundManager.GetInstance().PlaySE(SoundManager.eSETable.JIN_PM_01);
		
		base.Show (finishedEvent);
		
		FinishedShow();
	}

	public override void Hide (System.Action finishedEvent)
	{
		base.Hide (finishedEvent);
		
		FadeManager.GetInstance().FadeOut(Color.black, FadeManager.DefaultFadeTime, () => {
			// 終了イベント実行.
			FinishedHide();
		});
	}
}
