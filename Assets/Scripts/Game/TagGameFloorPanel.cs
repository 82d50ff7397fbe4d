/*
 * One floor tile of a grid chase game. It records which character stands on it and whether its
 * floor is Normal, Cracked or Broken, and shows both in its sprites. The board is a graph built
 * from the inspector-set adjacentPanels, and the move checks read the occupants of those
 * neighbours. A shortest-move search run elsewhere keeps its per-node state in each panel's
 * SearchedData, IsSearchClosed and IsUpdateSearchData, and ResetSearchState clears that state
 * between searches. Button presses are passed on through OnPressedPanelEvent with the panel itself
 * as the argument.
 */
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

[RequireComponent(typeof(tk2dButton))]
public class TagGameFloorPanel : MonoBehaviour {

	[SerializeField] tk2dBaseSprite characterSprite;			//キャラクター位置
	[SerializeField] tk2dBaseSprite floorSprite;				//パネル地面
	[SerializeField] GameObject effectSprite;					//演出用スプライト
	[SerializeField] List<TagGameFloorPanel> adjacentPanels = new List<TagGameFloorPanel>();	//隣接しているパネル
	/// <summary>
	/// Grid coordinates, compared in IsUpdateSearchData to choose between routes of equal length.
	/// </summary>
	[SerializeField] Vector2 panelPosition = Vector2.zero;		//パネル位置情報
	
	public enum eStandingCharacterType
	{
		None,
		Player,
		Mermaid,
		Chaser
	}
	
	public enum ePanelState
	{
		Normal,
		Cracked,
		Broken
	}
	
	/// <summary>
	/// Search record holding the panel a route arrived from and the move count to this panel. A
	/// null fromPanel with a count of -1 marks a panel that has not been visited.
	/// </summary>
	public class ShortestMoveData
	{
		public TagGameFloorPanel fromPanel;
		public int shortestMoves;
	}
	
	public System.Action<TagGameFloorPanel> OnPressedPanelEvent;
	
	//パネルに乗っているキャラクター種類
	eStandingCharacterType standingCharacter = eStandingCharacterType.None;
	ePanelState panelState = ePanelState.Normal;
	
	//キャラクター画像名称 NONE,PLAYER,MERMAID,CHASER
	string[] characterSpriteNames = new string[]
	{
		string.Empty, "Ci_101820", "Ci_101891", "Ci_102221"
	};	
	
	//パネル地面画像名称 NORMAL,CRACKED,BROKEN
	string[] floorSpriteNames = new string[]
	{
		"dui_ci_base","Ci_bg_r", string.Empty
	};
	
	tk2dButton button;
	
	//ダイクストラ用の距離取得に使用
	ShortestMoveData searchedData;
	
	void Start()
	{
		button = GetComponent<tk2dButton>();
		button.ButtonPressedEvent += this.OnPressedPanel;
		// searchedData is created here, so SearchedData and the search methods need Start to have
		// run first.
		searchedData = new ShortestMoveData();
		ResetSearchState();
	}
	
	/// <summary>
	/// 隣接パネル取得
	/// </summary>
	public List<TagGameFloorPanel> AdjacentPanels
	{
		get { return adjacentPanels; }
	}
	
	/// <summary>
	/// 立っているキャラ定数取得
	/// </summary>
	public eStandingCharacterType StandingCharacter
	{
		get { return standingCharacter; }
	}
	
	/// <summary>
	/// パネルの状態取得
	/// </summary>
	public ePanelState PanelState
	{
		get { return panelState; }
	}
	public ShortestMoveData SearchedData
	{
		get { return searchedData; }
	}
	
	public bool IsSearchClosed { get; set; }
	
	public Vector2 PanelPosition
	{
		get { return panelPosition; }
	}

	/// <summary>
	/// プレイヤー移動可判定
	/// </summary>
	public bool CanStandOnPlayer()
	{
		// The player may enter only an intact panel that is not held by the player or the chaser;
		// a panel held by the mermaid is allowed.
		if(panelState == ePanelState.Broken
		   || standingCharacter == eStandingCharacterType.Player
		   || standingCharacter == eStandingCharacterType.Chaser)
		{
			return false;
		}

		bool ret = false;
		// Any neighbouring chaser forbids the move at once; otherwise the panel must touch the
		// player's panel. Example: neighbours {Player, None} give true, {Player, Chaser} give
		// false, and {None, Mermaid} give false.
		foreach(var panel in adjacentPanels)
		{
			if(panel.StandingCharacter == eStandingCharacterType.Chaser)
			{
				return false;
			}
			if(panel.StandingCharacter == eStandingCharacterType.Player)
			{
				ret = true;
			}
		}
		return ret;
	}
	
	/// <summary>
	/// チェイサーの移動可判定
	/// </summary>
	public bool CanStandOnChaser()
	{
		// The chaser may share a panel only with nobody or another chaser, and never enters a
		// broken one.
		if(panelState == ePanelState.Broken
		   || standingCharacter == eStandingCharacterType.Player
		   || standingCharacter == eStandingCharacterType.Mermaid)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// エフェクトを再生
	/// </summary>
	public void EnableEffect()
	{
		effectSprite.SetActive(true);
		// Needs an Animation component on this object, which is looked up on every call.
		GetComponent<Animation>().Play();
	}
	
	/// <summary>
	/// エフェクトを停止
	/// </summary>
	public void DisableEffect()
	{
		effectSprite.SetActive(false);
		GetComponent<Animation>().Stop();
	}
	
	/// <summary>
	/// プレイヤーからダイクストラに探索されるかどうかを返す
	/// </summary>
	public bool IsTargetedForSearchOfChaser(eStandingCharacterType targetCharacter)
	{
		if(panelState == ePanelState.Broken)
		{
			//壊れたパネルに入っている場合は動けない
			return false;
		}
		
		// Mermaid panels block only searches toward the player; a search for any other target
		// passes through them.
		if(targetCharacter == eStandingCharacterType.Player
		   && standingCharacter == eStandingCharacterType.Mermaid)
		{
			//プレイヤー探索時人魚が立ってるパネルは動けない
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// パネル押下時
	/// </summary>
	private void OnPressedPanel(tk2dButton button)
	{
		if(OnPressedPanelEvent != null)
		{
			OnPressedPanelEvent(this);
		}
	}

	/// <summary>
	/// キャラ設置
	/// </summary>
	public void SetCharacter(eStandingCharacterType type)
	{
		standingCharacter = type;
		
		if(type == eStandingCharacterType.None)
		{
			characterSprite.gameObject.SetActive(false);
		}
		else
		{
			characterSprite.gameObject.SetActive(true);
			// The enum value is the array index. None never reaches this branch because it hides
			// the sprite instead.
			characterSprite.SetSprite(characterSpriteNames[(int)type]);	
		}
	}

	/// <summary>
	/// パネル状態を戻す
	/// </summary>
	public void ResetPanelState()
	{
		SetPanelState(ePanelState.Normal);
	}
	
	/// <summary>
	/// パネル状態更新
	/// </summary>
	public void UpdatePanelState()
	{
		// Each call advances the floor one stage, so a normal panel breaks on the second call and
		// a broken one stays broken.
		switch(panelState)
		{
		case ePanelState.Normal:
			panelState = ePanelState.Cracked;
			floorSprite.SetSprite(floorSpriteNames[(int)panelState]);
			break;
		case ePanelState.Cracked:
			panelState = ePanelState.Broken;
			floorSprite.gameObject.SetActive(false);
			break;
		case ePanelState.Broken:
			break;
		}
	}

	/// <summary>
	/// パネル状態設定
	/// </summary>
	public void SetPanelState(ePanelState state)
	{
		panelState = state;
		
		//もろくなっていた時の処理
		if(panelState == ePanelState.Broken)
		{
			floorSprite.gameObject.SetActive(false);
		}
		else
		{
			floorSprite.gameObject.SetActive(true);
			// A non-broken state shows the floor again, so ResetPanelState also restores a panel
			// that was hidden as broken.
			floorSprite.SetSprite(floorSpriteNames[(int)panelState]);
		}
	}
	
	/// <summary>
	/// ダイクストラ探索結果で情報を更新するか返す
	/// </summary>
	public bool IsUpdateSearchData(TagGameFloorPanel from, int moves)
	{
		TagGameFloorPanel savedFrom = searchedData.fromPanel;
		// A cleared record, with a null predecessor or a negative count, accepts the first
		// arrival.
		if(savedFrom == null || searchedData.shortestMoves < 0)
		{
			//情報がなかったら更新
			return true;
		}
		
		// Compares the stored distance of the candidate predecessor with that of the saved one,
		// not the moves argument. The smaller distance wins and the larger one loses.
		if(from.SearchedData.shortestMoves < savedFrom.searchedData.shortestMoves)
		{
			//最短移動値が違う場合
			return true;
		}

		if(from.SearchedData.shortestMoves > savedFrom.searchedData.shortestMoves)
		{
			//最短移動値が違う場合
			return false;
		}
		
		//最短移動値が同じ場合は位置で判定
		if(from.PanelPosition.x > panelPosition.x)
		{
			if(savedFrom.PanelPosition.y > panelPosition.y)
			{
				return true;
			}
		}
		if(from.PanelPosition.x < panelPosition.x)
		{
			if(savedFrom.PanelPosition.y < panelPosition.y)
			{
				return true;
			}
		}
		if(from.PanelPosition.y > panelPosition.y)
		{
			if(savedFrom.PanelPosition.x < panelPosition.x)
			{
				return true;
			}
		}
		if(from.PanelPosition.y < panelPosition.y)
		{
			if(savedFrom.PanelPosition.x > panelPosition.x)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// ダイクストラ探索結果で情報を設定する
	/// </summary>
	public void SetSearchData(TagGameFloorPanel from, int moves)
	{
		searchedData.fromPanel = from;
		searchedData.shortestMoves = moves;
	}

	/// <summary>
	/// ダイクストラ探索状態をリセットする
	/// </summary>
	public void ResetSearchState()
	{
		// -1 and a null predecessor are the unvisited marks that IsUpdateSearchData checks for.
		SetSearchData(null, -1);
		IsSearchClosed = false;
	}
}
