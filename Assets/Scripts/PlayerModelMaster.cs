/*
 * Holds the saved play progress: how many quiz stages are cleared, the one-based stage in play,
 * whether a quiz or a story is in progress, the story counters and a list of gimmick states.
 * GameScene, StoryScene and TitleScene read and update these values and then save them.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

[System.Serializable]
public class PlayerModelMaster {
	public static string FileName()
	{
		return "PlayerData.xml";
	}
	
	public int ClearedStageCount {
		get { return clearedStageCount; }
		set { clearedStageCount = value; }
	}
	/// <summary>
	/// Used by GameScene as the quiz prefab index, after clamping, and increased by one on each
	/// clear.
	/// </summary>
	private int clearedStageCount;

	public int PlayingStageNum {
		get { return playingStageNum; }
		set { playingStageNum = value; }
	}
	private int playingStageNum;

	public bool IsPlayingQuiz {
		get { return isPlayingQuiz; }
		set { isPlayingQuiz = value; }
	}
	/// <summary>
	/// Decides whether the title's start buttons go to the quiz or the story, and whether the quiz
	/// start effect plays.
	/// </summary>
	private bool isPlayingQuiz;
	
	/// <summary>
	/// 最後に見たストーリーの番号.
	/// </summary>
	public int WatchedStoryCount {
		get { return watchedStoryCount; }
		set { watchedStoryCount = value; }
	}
	private int watchedStoryCount;
	
	/// <summary>
	/// 見始めたストーリーの番号.
	/// </summary>
	public int WatchingStoryNum {
		get { return watchingStoryNum; }
		set { watchingStoryNum = value; }
	}
	/// <summary>
	/// A positive value enables the title's continue button.
	/// </summary>
	private int watchingStoryNum;

	/// <summary>
	/// true:ストーリーを読んでいる最中.
	/// </summary>
	public bool IsWatchingStory {
		get { return isWatchingStory; }
		set { isWatchingStory = value; }
	}
	private bool isWatchingStory;

	/// <summary>
	/// ギミックの状態を保持するリスト.
	/// </summary>
	public List<int> GimmickState {
		get { return this.gimmickState; }
		set { this.gimmickState = value; }
	}
	/// <summary>
	/// Starts as an empty list and is emptied on each quiz clear.
	/// </summary>
	private List<int> gimmickState = new List<int>();
}
