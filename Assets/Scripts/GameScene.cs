/*
 * Runs one quiz stage. Show starts the music, builds the quiz for the next uncleared stage and
 * fades in. A shield collider blocks input until the start effect has finished, or is dropped at
 * once when a quiz left in progress is resumed. The hint button either cycles through the quiz's
 * hint dialogs or asks for the linked app to be installed, and the title button asks for
 * confirmation before leaving. Clearing the quiz saves progress, waits one second and moves to the
 * clear scene; only the title path fades out on hide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲーム画面を制御するクラス.
/// </summary>
public class GameScene : SceneBase {
	#region Unity Inspector Variable.
	/// <summary>
	/// クイズオブジェクトのプレハブ.
	/// </summary>
	[SerializeField]
	private GameObject[] quizPrefabs = new GameObject[GameDefine.MaxStageCount];

	/// <summary>
	/// クイズがインスタンシエイトされる親要素.
	/// </summary>
	[SerializeField]
	private GameObject quizRoot;

	/// <summary>
	/// クイズ開始エフェクトがインスタンシエイトされる親要素.
	/// </summary>
	[SerializeField]
	private GameObject startEffectParent;

	/// <summary>
	/// ヒントボタン.
	/// </summary>
	[SerializeField]
	private tk2dButton hintButton;

	/// <summary>
	/// タイトルボタン.
	/// </summary>
	[SerializeField]
	private tk2dButton titleButton;

	/// <summary>
	/// 入力を受け付けなくするコライダ.
	/// </summary>
	[SerializeField]
	private BoxCollider shieldCollider;
	#endregion

	#region Inspecterで設定するプレハブ.
	/// <summary>
	/// クイズ開始エフェクトのプレハブ.
	/// </summary>
	[SerializeField]
	private GameObject startEffectPrefab;
	#endregion

	/// <summary>
	/// 生成されたクイズのインスタンス.
	/// </summary>
	private GameObject quizObject;

	/// <summary>
	/// 生成されたクイズ開始エフェクトのインスタンス.
	/// </summary>
	private GameObject startEffectObject;

	/// <summary>
	/// 表示されたヒントのインデックス.
	/// </summary>
	private int hintIndex;

	/// <summary>
	/// フェードを実行するならtrue、しないならfalse.
	/// </summary>
	private bool enableFade;

	void Start () {
		hintButton.ButtonPressedEvent += OnPressedHintButton;
		titleButton.ButtonPressedEvent += OnPressedTitleButton;
	}

	/// <summary>
	/// クイズの生成.
	/// </summary>
	private void SetupQuiz () {
		int stageNumber = PlayerManager.GetInstance().PlayerModel.ClearedStageCount;
		// Clamps the cleared count to a valid prefab index, so once every stage is cleared the
		// last quiz is shown again; for example, when ClearedStageCount equals MaxStageCount, the
		// index becomes MaxStageCount - 1.
		stageNumber = Mathf.Clamp(stageNumber, 0, GameDefine.MaxStageCount - 1);

		quizObject = Object.Instantiate(quizPrefabs[stageNumber]) as GameObject;
		quizObject.AdoptedChild(quizRoot);
		var quizBase = quizObject.GetComponent<QuizBase>();
		// The quiz reports its own completion through this callback, which leads to OnClearQuiz.
		quizBase.OnClearQuizEvent = OnClearQuiz;

		// クイズ中かどうか.
		if (PlayerManager.GetInstance().PlayerModel.IsPlayingQuiz) {
			// クイズ中ならシールドのコライダを無効にする.
			shieldCollider.enabled = false;
		} else {
			// クイズ中じゃなければ、クイズ開始エフェクトを再生する.
			startEffectObject = Object.Instantiate(startEffectPrefab) as GameObject;
			startEffectObject.AdoptedChild(startEffectParent);
			// 開始音再生.
			SoundManager.GetInstance().PlaySE(SoundManager.eSETable.SE0955);

			var stateChecker = startEffectObject.GetComponent<AnimatorStateChecker>();
			// The shield stays enabled until this animation reports that it has finished, so input
			// is blocked for the whole start effect.
			stateChecker.OnFinishedEvent = OnFinishedStartEffect;
		}

		// プレイヤーのプレイ状態をセット.
		PlayerManager.GetInstance().PlayerModel.PlayingStageNum = stageNumber + 1;
		// PlayingStageNum is one-based, so index 0 is stored as 1. Setting IsPlayingQuiz and
		// saving at once means the title's continue path comes back here, and a resumed run skips
		// the start effect.
		PlayerManager.GetInstance().PlayerModel.IsPlayingQuiz = true;
		PlayerManager.GetInstance().Save();
	}

	/// <summary>
	/// クイズ開始エフェクトアニメーションが終わった時に呼ばれるイベント.
	/// </summary>
	private void OnFinishedStartEffect() {
		// 入力のブロックを解除するのは、クイズ開始エフェクト再生後.
		shieldCollider.enabled = false;
	}

	/// <summary>
	/// ヒントボタンが押された時に呼ばれるイベント.
	/// </summary>
	/// <param name="button">押されたボタン.</param>
	private void OnPressedHintButton(tk2dButton button) {
		// 決定音.
		SoundManager.GetInstance().PlayDecide();

		// Starts as not installed, so platforms other than Android and iPhone always get the
		// install request unless IsDisableLinkAppInstall is true, in which case the check is
		// skipped and hints are shown directly.
		var isInstalledLinkApp = false;
		// アプリがインストール済みかどうかチェックする.
		if (VersionCheckManager.GetInstance().IsDisableLinkAppInstall) {
			// 共通処理：インストールチェックをしない.
			isInstalledLinkApp = true;
		}
		// プラットフォーム別にインストール済みかどうかチェック.
		else if (Application.platform == RuntimePlatform.Android) {
			isInstalledLinkApp = BundleIDChecker.CheckScheme("com.example.linkapp");
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			isInstalledLinkApp = BundleIDChecker.CheckScheme("com.example.linkapp.ios");
		}

		// 連携アプリがなければヒントダイアログは出さない.
		if (isInstalledLinkApp) {
			// ヒントダイアログを表示
			ShowHintDialog();
		} else {
			// アプリのインストールを促すダイアログ表示
			ShowLinkAppRequestInstallDialog();
		}
	}

	/// <summary>
	/// ヒントの表示
	/// </summary>
	private void ShowHintDialog()
	{
		// ヒント文言を要求
		var quiz = quizObject.GetComponent<QuizBase>();
		// Each dialog's callback advances the index and opens the next dialog, so hints cycle
		// without end; with HintCount 3 the indices run 0, 1, 2, 0. The field persists across
		// presses, so a later press reopens at the hint the chain had reached.
		quiz.ShowHintDialog(hintIndex, () => {
			// 次のヒント文言へ.
			hintIndex++;
			hintIndex = hintIndex % quiz.HintCount;
			
			// 続けてヒントダイアログを表示する.
			ShowHintDialog();
		});
	}

	/// <summary>
	/// 連携アプリのインストール促進
	/// </summary>
	private void ShowLinkAppRequestInstallDialog()
	{
		// ダイアログビルダーを生成
		var builder = new DialogBuilder();
		builder.SetTitle(LocalizedTextManager.GetLocalizedText("DIALOG_TITLE_INFORMATION"));
		builder.SetMessage(LocalizedTextManager.GetLocalizedText("DIALOG_MESSAGE_REQUEST_INSTALL"));
		// はい、いいえボタンを生成する
		builder.SetPositiveButton(LocalizedTextManager.GetLocalizedText("POSITIVE_TEXT_INSTALL"), () => {
			// Opens the iPhone store page on iPhone and the other store page on every other
			// platform, the editor included.
			if(Application.platform == RuntimePlatform.IPhonePlayer) {
				Application.OpenURL("https://itunes.apple.com/app/id000000000");
			} else {
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.linkapp");
			}
		});
		// No action is attached to postponing.
		builder.SetNegativeButton(LocalizedTextManager.GetLocalizedText("NEGATIVE_TEXT_POSTPONE"), null);
		// ダイアログマネージャからダイアログを生成する
		DialogManager.GetInstance().ShowDialog(builder);
	}

	/// <summary>
	/// タイトルボタンが押された時に呼ばれるイベント.
	/// </summary>
	/// <param name="button">押されたボタン.</param>
	private void OnPressedTitleButton(tk2dButton button) {
		// 決定音.
		SoundManager.GetInstance().PlayDecide();
		
		// ダイアログ作成.
		var builder = new DialogBuilder();
		builder.SetMessage(LocalizedTextManager.GetLocalizedText("DIALOG_MESSAGE_RETURN_TO_TITLE"));
		// enableFade is set only on this path, so Hide fades out only when the player returns to
		// the title.
		builder.SetPositiveButton(LocalizedTextManager.GetLocalizedText("POSITIVE_TEXT_YES"), () => {
			// フェードを有効にする.
			this.enableFade = true;
			// タイトルに戻る.
			SceneManager.GetInstance().ChangeScene(SceneManager.eSceneType.Title);
		});
		builder.SetNegativeButton(LocalizedTextManager.GetLocalizedText("NEGATIVE_TEXT_NO"), null);
		
		// ダイアログ表示.
		DialogManager.GetInstance().ShowDialog(builder);
	}

	/// <summary>
	/// クイズをクリアした時に呼ばれるイベント.
	/// </summary>
	private void OnClearQuiz() {
		// クイズ中の入力をブロックする.
		shieldCollider.enabled = true;
		// プレイデータのクイズ進行状態を更新する.
		PlayerManager.GetInstance().PlayerModel.ClearedStageCount++;
		// クイズを中断する.
		PlayerManager.GetInstance().PlayerModel.IsPlayingQuiz = false;
		// ギミック状態を初期化.
		PlayerManager.GetInstance().PlayerModel.GimmickState.Clear();
		// Progress is saved before the scene change: the stage counts as cleared, the quiz is no
		// longer in progress and the gimmick list is emptied. A restart from here therefore moves
		// on to the next stage instead of resuming this one, and the shield enabled above keeps
		// input blocked meanwhile.
		PlayerManager.GetInstance().Save();

		// クリアシーンに移動.
		StartCoroutine(MoveClearSceneTask());
	}

	/// <summary>
	/// 次のシーンへ移動するタスク.
	/// </summary>
	private IEnumerator MoveClearSceneTask() {
		// One-second pause before leaving, during which the shield still blocks input.
		yield return new WaitForSeconds(1f);
		SceneManager.GetInstance().ChangeScene(SceneManager.eSceneType.Clear);
	}

	public override void Show (System.Action finishedEvent) {
		// base.Show must run before SetupQuiz and the fade, so the callback is stored when
		// FinishedShow fires it.
		base.Show (finishedEvent);

		// BGM再生.
		SoundManager.GetInstance().PlayBGM(SoundManager.eBGMTable.BGM_PM_12);

		// クイズ生成.
		SetupQuiz();

		// フェードイン.
		FadeManager.GetInstance().FadeIn(Color.black, FadeManager.DefaultFadeTime, () => {
			// 終了イベント実行.
			FinishedShow();
		});
	}
	
	public override void Hide (System.Action finishedEvent)
	{
		// BGM停止.
		SoundManager.GetInstance().StopBGM();

		base.Hide (finishedEvent);

		// フェードアウト.
		if (this.enableFade) {
			// Fades only after the title confirmation. Any other exit, such as to the clear scene,
			// finishes the hide at once with no fade.
			FadeManager.GetInstance().FadeOut(Color.black, FadeManager.DefaultFadeTime, () => {
				// 終了イベント実行.
				FinishedHide();
			});
		} else {
			// フェードが無効のとき.
			FinishedHide();
		}
	}
}
