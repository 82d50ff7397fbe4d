/*
 * Owns the saved player model. Awake loads it through SerializeHelper and creates a new one if the
 * load leaves it null. Reset replaces the whole model, while ResetProgress clears only the stage,
 * quiz, story and gimmick progress. Both write the result back through Save.
 */
using System.Xml.Serialization;

using System.Security.Cryptography;


using UnityEngine;

public class PlayerManager : AbstractManager<PlayerManager> {

	private PlayerModelMaster playerModel;
	
	public PlayerModelMaster PlayerModel
	{
		get{ return playerModel;}
	}
	
	private void Awake()
	{
		Initialize();
	}
	
	private void Initialize()
	{
		SerializeHelper.Load<PlayerModelMaster>( out playerModel, PlayerModelMaster.FileName(), null );
		
		if(playerModel == null)
		{
			playerModel = new PlayerModelMaster();
		}
	}
	
	/// <summary>
	/// リセットかけた時の初期化
	/// </summary>
	public void Reset()
	{
		playerModel = new PlayerModelMaster();
		Save();
	}
	/// <summary>
	/// プログレスのみ
	/// リセットかけた時の初期化
	/// </summary>
	public void ResetProgress()
	{
		// Fields not listed here are kept.
		playerModel.ClearedStageCount = 0;
		playerModel.PlayingStageNum = 0;
		playerModel.IsPlayingQuiz = false;
		playerModel.WatchedStoryCount = 0;
		playerModel.WatchingStoryNum = 0;
		playerModel.IsWatchingStory = false;
		playerModel.GimmickState.Clear();
		Save();
	}
	
	/// <summary>
	/// 保存処理 反映ボタンなどは存在しない
	/// </summary>
	public void Save()
	{		
		//(おそらく)非同期に呼ばれたらバグるのでpublic
		SerializeHelper.Save<PlayerModelMaster>( playerModel, PlayerModelMaster.FileName(), true );
	}
}
