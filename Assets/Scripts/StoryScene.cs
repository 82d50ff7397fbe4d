/*
 * Plays story chapters. Awake picks the chapter from the saved watched count, capped at the last
 * chapter. StartStory builds the story prefab, hooks every sentence handler's chapter-finished
 * callback and records the chapter as in progress. When a chapter ends, progress is saved and the
 * scene changes to the title after the final chapter, or to the quiz otherwise; Show and Hide use
 * zero-length fades.
 */
using UnityEngine;

/// <summary>
/// ストーリーを制御するクラス
/// </summary>
public class StoryScene : SceneBase {
	/// <summary>
	/// ストーリーの親オブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject storyRoot;

	[SerializeField]
	private GameObject storyPrefab;

	/// <summary>
	/// 現在動作中のストーリーオブジェクト.
	/// </summary>
	private GameObject activeStoryObject;

	/// <summary>
	/// ストーリーを制御するクラス.
	/// </summary>
	private StoryAnimatorController storyController;
	
	/// <summary>
	/// WatchedStoryCount doubles as the index of the next chapter. A count at or past MaxStoryCount
	/// replays the last chapter, so with a maximum of 5 a count of 7 starts chapter 4.
	/// </summary>
	private void Awake () {
		// プレイデータから開始するべきストーリーを選択する.
		int watchedCount = PlayerManager.GetInstance().PlayerModel.WatchedStoryCount;
		// ストーリー終端を超えているとき.
		if(watchedCount >= GameDefine.MaxStoryCount) {
			// 最終ストーリーを始める.
			watchedCount = GameDefine.MaxStoryCount - 1;
		}

		// ストーリー開始
		StartStory(watchedCount);
	}
	
	/// <summary>
	/// ストーリーを開始する
	/// </summary>
	/// <param name="storyNum">開始するストーリーの番号.</param>
	public void StartStory(int storyNum)
	{
		// 既にストーリーオブジェクトがあればクリアする
		if (this.activeStoryObject != null)
		{
			this.storyController = null;
			// Unity defers Destroy to the end of the frame, and the field is replaced right after
			// with the new instance.
			Object.Destroy(this.activeStoryObject);
		}
		
		// ストーリーオブジェクトを生成する
		this.activeStoryObject = Object.Instantiate(this.storyPrefab) as GameObject;
		this.activeStoryObject.transform.SetParent(this.storyRoot.transform);

		// 文章制御コンポーネントを取得し、終了イベントを登録
		var sentenceHandlers = this.activeStoryObject.GetComponentsInChildren<SentenceHandler>(true);
		foreach (var handler in sentenceHandlers)
		{
			// The true argument includes inactive children, so handlers that are enabled later
			// still report the end of the chapter.
			handler.OnFinishedChapter = FinishChapter;
		}

		// ストーリーコントローラからストーリー開始
		this.storyController = activeStoryObject.GetComponent<StoryAnimatorController>();
		this.storyController.PlayScene(storyNum);

		// プレイヤーの再生状態に格納する.
		var playerManager = PlayerManager.GetInstance();
		// The in-progress number is derived from the saved count, not from storyNum; after 2
		// chapters have been watched it becomes 3.
		playerManager.PlayerModel.WatchingStoryNum = playerManager.PlayerModel.WatchedStoryCount + 1;
		playerManager.PlayerModel.IsWatchingStory = true;
		PlayerManager.GetInstance().Save();
	}

	/// <summary>
	/// ストーリーの再生が終了した時に呼ばれる
	/// </summary>
	private void FinishChapter()
	{
		// ストーリーBGM停止.
		SoundManager.GetInstance().StopBGM();

		// ストーリーオブジェクトをクリア
		this.storyController = null;
		Object.Destroy(this.activeStoryObject);

		// プレイヤーデータのストーリー進行状態を更新する.
		PlayerManager.GetInstance().PlayerModel.WatchedStoryCount = PlayerManager.GetInstance().PlayerModel.WatchingStoryNum;
		// ストーリー再生状態を解除
		PlayerManager.GetInstance().PlayerModel.IsWatchingStory = false;
		// Copying WatchingStoryNum into WatchedStoryCount advances the count by one per finished
		// chapter, and it is saved before the scene change. Once the count reaches MaxStoryCount,
		// the game returns to the title instead of going to the next quiz.
		PlayerManager.GetInstance().Save();

		// ストーリ終了を確認
		if (PlayerManager.GetInstance().PlayerModel.WatchedStoryCount >= GameDefine.MaxStoryCount) {
			// 終了していたらタイトルに戻る
			SceneManager.GetInstance().ChangeScene(SceneManager.eSceneType.Title);
		} else {
			// 終了していなければ次のクイズに進む.
			SceneManager.GetInstance().ChangeScene(SceneManager.eSceneType.Game);
		}
	}

	public override void Show (System.Action finishedEvent) {
		// Zero-length fades make entering and leaving the story immediate.
		base.Show (finishedEvent);

		// フェードイン.
		FadeManager.GetInstance().FadeIn(Color.black, 0.0f, () => {
			// 終了イベント実行.
			FinishedShow();
		});
	}

	public override void Hide (System.Action finishedEvent) {
		base.Hide (finishedEvent);

		// フェードアウト.
		FadeManager.GetInstance().FadeOut(Color.black, 0.0f, () => {
			// 終了イベント実行.
			FinishedHide();
		});
	}
}
