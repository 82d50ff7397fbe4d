/*
 * Runs one scene prefab at a time under sceneRoot. Start fades to black almost at once and then
 * opens Title. ChangeScene hides the active scene, destroys it and instantiates the next prefab.
 * isChanging blocks further requests until the new scene's Show reports that it is done, and
 * prevSceneType keeps the scene that was active before.
 */
using System.Linq;
using System.Collections.Generic;
using System;

using UnityEngine;

public class SceneManager : AbstractManager<SceneManager>
{
	public enum eSceneType
	{
		None = -1,
		Title = 0,
		Story,
		Game,
		Clear,
		Count,
	}

	[SerializeField] GameObject[] scenePrefabs = new GameObject[(int)eSceneType.Count];
	
	[SerializeField] GameObject sceneRoot;
	
	//アクティブになっているシーンの種類
	private eSceneType activeSceneType = eSceneType.None;

	private eSceneType requestSceneType = eSceneType.None;
	
	//一つ前のシーンタイプ
	private eSceneType prevSceneType = eSceneType.None;
	
	public eSceneType PrevSceneType
	{
		get{ return prevSceneType;}
	}
	
	//アクティブなシーンオブジェクト
	private GameObject activeSceneObject = null;
	
	private SceneBase activeScene;
	
	private bool isChanging = false;

	private void Start()
	{
		FadeManager.GetInstance().FadeOut(Color.black, 0.01f, () => 
		{
			//最初の画面はタイトル
			ChangeScene(eSceneType.Title);	
		});
	}
	
	/// <summary>
	/// 次のシーンへ遷移する
	/// </summary>
	public void ChangeScene(eSceneType type)
	{
		//多重度
		if(type == activeSceneType)
		{
			return;
		}
		
		// Only Title through Clear (0 to 3) are valid targets.
		if(type <= eSceneType.None || type >= eSceneType.Count)
		{
			return;
		}
		
		// A request made during a transition is dropped, not queued.
		if(isChanging)
		{
			//二重の場合は修正なし 一度くらいは耐えれる
			return;
		}

		requestSceneType = type;
		isChanging = true;
		
		if(activeSceneObject != null)
		{
			//アクティブなシーンの終了イベントを呼び出した後シーンを用意して進める
			activeScene.Hide(OnFinishPrevHidePrevScene);
		}else{
			//アクティブなシーンがなければすぐに次のシーンを用意する
			StartCoroutine(CreateNextScene(requestSceneType));
		}
	}
	
	/// <summary>
	/// 現在シーンの下降処理終了時
	/// </summary>
	private void OnFinishPrevHidePrevScene()
	{
		GameObject.Destroy(activeSceneObject);
		activeSceneObject = null;
		
		//アクティブシーンのh終了イベントを呼び出した後シーンを用意して進める
		StartCoroutine(CreateNextScene(requestSceneType));
	}
	
	/// <summary>
	/// 次のシーンを非同期で用意する
	/// </summary>
	System.Collections.IEnumerator CreateNextScene(eSceneType type)
	{
		//活性シーンを保存しつつ作る (nullなら起動しない)
		if(scenePrefabs[(int)type] != null)
		{
			// Runs only when the prefab slot is filled; an empty slot leaves the active and
			// previous types unchanged.
			prevSceneType = activeSceneType;
			activeSceneType = type;
			//次のシーンを用意
			activeSceneObject = GameObject.Instantiate(scenePrefabs[(int)activeSceneType]) as GameObject;
			activeSceneObject.AdoptedChild(sceneRoot);
			
			activeScene = activeSceneObject.GetComponent<SceneBase>();
			
			//一つ前のシーンのデストロイ処理を待つ
			yield return null;

			//一時領域の解放
			Resources.UnloadUnusedAssets();
			// The frame waited above lets the deferred Destroy of the old scene finish before the
			// asset unload and this forced collection.
			System.GC.Collect();
			//処理負荷平滑化
			yield return null;
			
			activeScene.Show(() => 
			{
				// isChanging clears only when the new scene finishes showing.
				this.isChanging = false;
			});
		
		}
		requestSceneType = eSceneType.None;
	}
	
}
