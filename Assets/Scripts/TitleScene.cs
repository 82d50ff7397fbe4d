/*
 * Title screen. Start wires up the buttons and enables continue only when a story has been
 * started. It then forces IsDisableLinkAppInstall on before launching the version check, so the
 * hint screen skips the install check until the check reports back. Both start buttons stop the
 * music and go to the quiz if one was left in progress, and to the story otherwise; new game
 * resets progress first. After the fade-in, a player who has not started a story and lacks the
 * linked app is offered it in a dialog.
 */
using UnityEngine;

/// <summary>
/// タイトル画面を制御するクラス.
/// </summary>
public class TitleScene : SceneBase {
	/// <summary>
	/// 「はじめから」ボタン.
	/// </summary>
	[SerializeField]
	private tk2dButton newGameButton;

	/// <summary>
	/// 「つづきから」ボタン.
	/// </summary>
	[SerializeField]
	private tk2dButton continueButton;

	/// <summary>
	/// 連携アプリのバナー画像.
	/// </summary>
	[SerializeField]
	private tk2dButton linkAppBanner;

	private void Start () {
		newGameButton.ButtonPressedEvent += OnPressedNewGameButton;
		continueButton.ButtonPressedEvent += OnPressedContinueButton;
		// The banner is optional in the scene, so its handler is attached only when it is
		// assigned.
		if (this.linkAppBanner != null) {
			this.linkAppBanner.ButtonPressedEvent += OnPressedLinkAppBanner;
		}

		// 始まっているストーリーがあるか?
		var continueSprite = continueButton.GetComponent<tk2dBaseSprite>();
		// Starting any story sets WatchingStoryNum to at least 1 in StoryScene, so a positive
		// value means there is progress to continue.
		var isWatchingStory = PlayerManager.GetInstance().PlayerModel.WatchingStoryNum > 0;

		if (isWatchingStory) {
			continueSprite.color = Color.white;
			continueButton.collider.enabled = true;
		} else {
			continueSprite.color = Color.gray;
			// Disabling the collider, not only greying the sprite, is what stops presses.
			continueButton.collider.enabled = false;
		}

		// インストールチェック前は連携アプリのページを表示しない.
		VersionCheckManager.GetInstance().IsDisableLinkAppInstall = true;

		// バージョンチェックを開始.
		VersionCheckManager.GetInstance().StartVersionCheck();
	}

	/// <summary>
	/// 「はじめから」ボタンが押された時に呼ばれるイベント.
	/// </summary>
	/// <param name="button">押されたボタン.</param>
	private void OnPressedNewGameButton(tk2dButton button) {
		// 決定音.
		SoundManager.GetInstance().PlayDecide();
		// プレイヤーデータをリセットする.
		PlayerManager.GetInstance().ResetProgress();
		// ストーリーに切り替える.
		MoveNextScene();
	}

	/// <summary>
	/// 「つづきから」ボタンが押された時に呼ばれるイベント.
	/// </summary>
	/// <param name="button">押されたボタン.</param>
	private void OnPressedContinueButton(tk2dButton button) {
		// 決定音.
		SoundManager.GetInstance().PlayDecide();
		// プレイヤーデータを検査して、シーンに切り替える.
		MoveNextScene();
	}

	/// <summary>
	/// 次のシーンへ移動する.
	/// </summary>
	private void MoveNextScene () {
		// Fades out the title music before the scene change.
		SoundManager.GetInstance().StopBGM();
		// プレイヤーの再生状態がクイズならクイズに移行.
		if (PlayerManager.GetInstance().PlayerModel.IsPlayingQuiz) {
			// A quiz in progress takes precedence; otherwise the story scene resumes from the
			// saved watched count.
			SceneManager.GetInstance().ChangeScene(SceneManager.eSceneType.Game);
		}
		// ストーリー再生中ならストーリーに移行.
		else {
			SceneManager.GetInstance().ChangeScene(SceneManager.eSceneType.Story);
		}
	}
	
	private void ShowLinkAppAdvertisementDialog()
	{
		// ダイアログビルダーを生成
		var builder = new DialogBuilder();
		builder.SetTitle(LocalizedTextManager.GetLocalizedText("DIALOG_TITLE_INFORMATION"));
		builder.SetMessage(LocalizedTextManager.GetLocalizedText("DIALOG_MESSAGE_ADVERTISEMENT"));
		// はい、いいえボタンを生成する
		builder.SetPositiveButton(LocalizedTextManager.GetLocalizedText("POSITIVE_TEXT_INSTALL"), () => {
			// Same store choice as the banner: the iPhone store page on iPhone, the other page on
			// every other platform.
			if(Application.platform == RuntimePlatform.IPhonePlayer) {
				Application.OpenURL("https://itunes.apple.com/app/id000000000");
			} else {
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.linkapp");
			}
		});
		builder.SetNegativeButton(LocalizedTextManager.GetLocalizedText("NEGATIVE_TEXT_POSTPONE"), null);
		// ダイアログマネージャからダイアログを生成する
		DialogManager.GetInstance().ShowDialog(builder);
	}

	private void OnPressedLinkAppBanner(tk2dButton button) {
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL("https://itunes.apple.com/app/id000000000");
		} else {
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.linkapp");
		}
	}

	public override void Show (System.Action finishedEvent) {
		// BGM再生.
		SoundManager.GetInstance().PlayBGM(SoundManager.eBGMTable.BGM_PM_14);

		base.Show (finishedEvent);
		
		// フェードイン.
		FadeManager.GetInstance().FadeIn(Color.black, FadeManager.DefaultFadeTime, () => {
			// 連携アプリをチェックする
			// すでにインストールされているならば今は出現しない
			var isInstalledLinkApp = false;
			// プラットフォーム別にチェック
			if (Application.platform == RuntimePlatform.Android) {
				isInstalledLinkApp = BundleIDChecker.CheckScheme("com.example.linkapp");
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				isInstalledLinkApp = BundleIDChecker.CheckScheme("com.example.linkapp.ios");
			}
			// ストーリー再生中であるかどうかをチェック.
			var isWatchingStory = PlayerManager.GetInstance().PlayerModel.WatchingStoryNum > 0;
			// インストールされていない場合はダイアログを表示.
			if (!isWatchingStory && !isInstalledLinkApp) {
				// The dialog is shown before FinishedShow, so it appears as the show completes.
				ShowLinkAppAdvertisementDialog();
			}

			// 終了イベント実行.
			FinishedShow();
		});
	}
	
	public override void Hide (System.Action finishedEvent) {
		base.Hide (finishedEvent);

		// フェードアウト.
		FadeManager.GetInstance().FadeOut(Color.black, FadeManager.DefaultFadeTime, () => {
			// 終了イベント実行.
			FinishedHide();
		});		
	}
}
