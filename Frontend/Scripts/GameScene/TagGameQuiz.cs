/*
 * Runs a turn-based chase on twelve floor panels. The player steps to a highlighted panel, then
 * the chaser replies with one step found by a breadth-first search. The chaser aims at the player
 * or, if the player can't be reached, at the mermaid while she is not yet rescued. Stepping onto
 * the mermaid rescues her, and reaching panel 9 after that clears the quiz. Panel states,
 * positions and both flags are saved as one int list, and Start restores them over the default
 * layout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 鬼ごっこのギミック
/// </summary>
public class TagGameQuiz : QuizBase
{
    /// <summary>
    /// プレイヤーの初期配置(0が一番上)
    /// </summary>
    private const int DefaultPlayerPos = 0;

    /// <summary>
    /// 人魚の初期配置(0が一番上)
    /// </summary>
    private const int DefaultMermaidPos = 6;

    /// <summary>
    /// 鬼の初期配置(0が一番上)
    /// </summary>
    private const int DefaultChaserPos = 11;

    /// <summary>
    /// 人魚を救出しているか
    /// </summary>
    private bool isRescueMermaid;

    [SerializeField]
    private tk2dButton resetButton;

    [SerializeField]
    private tk2dButton howToPlayButton;

    /// <summary>
    /// The shield is enabled for the chaser's turn and disabled when the player's turn begins.
    /// </summary>
    [SerializeField]
    private BoxCollider shieldCollider;

    /// <summary>
    /// ゴールのパネルのインデックス
    /// </summary>
    private const int GoalPanelIndex = 9;

    /// <summary>
    /// An index in this array is the position used by the Default*Pos constants and GoalPanelIndex.
    /// The saved list stores the panels in this order.
    /// </summary>
    [SerializeField]
    private TagGameFloorPanel[] floorPanels = new TagGameFloorPanel[12];

    /// <summary>
    /// プレイヤーのターンかどうか
    /// </summary>
    private bool isPlayerTurn = true;

    /// <summary>
    /// プレイヤーが立っているパネル
    /// </summary>
    private TagGameFloorPanel playerStandingPanel;

    /// <summary>
    /// 鬼が立っているパネル
    /// </summary>
    private TagGameFloorPanel chaserStandingPanel;

    /// <summary>
    /// 人魚が立っているパネル
    /// </summary>
    private TagGameFloorPanel mermaidStandingPanel;

    private void Start()
    {
        string[] hintText = new string[2];
        hintText[0] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_TAG_GAME_QUIZ_1");
        hintText[1] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_TAG_GAME_QUIZ_2");

        SetHintText(hintText);

        resetButton.ButtonPressedEvent += OnPressedResetButton;

        howToPlayButton.ButtonPressedEvent += OnPressedHowToPlayButton;

        // Reset runs first so that handlers and default characters exist. The restore then
        // overwrites them only if a saved list of at least 26 entries exists.
        Reset();

        SetGimmickState(PlayerManager.GetInstance().PlayerModel.GimmickState);

        // Clears the highlights left by Reset and re-highlights around the player panel, which the
        // restore may have moved.
        DisablePanelEffect();
        EnablePanelEffect();

        shieldCollider.enabled = false;
    }

    /// <summary>
    /// リセットボタン押下時の処理
    /// </summary>
    /// <param name="button"></param>
    private void OnPressedResetButton(tk2dButton button)
    {
        SoundManager.GetInstance().PlayCancel();

        Reset();

        // Saving right after Reset replaces the stored progress with the default layout.
        SaveGimmickState();
    }

    /// <summary>
    /// リセット
    /// </summary>
    private void Reset()
    {
        isClear = false;
        isPlayerTurn = true;
        isRescueMermaid = false;

        for (int i = 0; i < floorPanels.Length; ++i)
        {
            floorPanels[i].ResetPanelState();

            if (i == DefaultPlayerPos)
            {
                floorPanels[i].SetCharacter(TagGameFloorPanel.eStandingCharacterType.Player);
                playerStandingPanel = floorPanels[i];
            }
            else if (i == DefaultMermaidPos)
            {
                floorPanels[i].SetCharacter(TagGameFloorPanel.eStandingCharacterType.Mermaid);
                mermaidStandingPanel = floorPanels[i];
            }
            else if (i == DefaultChaserPos)
            {
                floorPanels[i].SetCharacter(TagGameFloorPanel.eStandingCharacterType.Chaser);
                chaserStandingPanel = floorPanels[i];
            }
            else
            {
                floorPanels[i].SetCharacter(TagGameFloorPanel.eStandingCharacterType.None);
            }

            // Assignment, not +=, so repeated resets keep one handler per panel.
            floorPanels[i].OnPressedPanelEvent = OnPressedFloorPanel;
        }

        DisablePanelEffect();
        EnablePanelEffect();
    }

    /// <summary>
    /// ゲームのルールを確認ボタン押下時の処理
    /// </summary>
    /// <param name="button"></param>
    private void OnPressedHowToPlayButton(tk2dButton button)
    {
        SoundManager.GetInstance().PlayDecide();

        ShowHowToPlayDialog();
    }

    /// <summary>
    /// 操作説明を表示する
    /// </summary>
    private void ShowHowToPlayDialog()
    {
        var builder = new DialogBuilder();

        builder.SetTitle(LocalizedTextManager.GetLocalizedText("HOW_TO_PLAY_DIALOG_TITLE"));
        builder.SetMessage(LocalizedTextManager.GetLocalizedText("HOW_TO_PLAY_TEXT_TAG_GAME_QUIZ"));
        builder.SetPositiveButton(LocalizedTextManager.GetLocalizedText("POSITIVE_TEXT_OK"), null);

        DialogManager.GetInstance().ShowDialog(builder);
    }

    /// <summary>
    /// 交代ターンの切り替え
    /// </summary>
    private void ChangeTurn()
    {
        isPlayerTurn = !isPlayerTurn;

        if (isPlayerTurn)
        {
            // The calls in this class save only when the player's turn begins or on reset, so the
            // turn flag they store is 1.
            SaveGimmickState();

            EnablePanelEffect();

            shieldCollider.enabled = false;
        }
        else
        {
            shieldCollider.enabled = true;

            // The coroutine hands the turn back by calling ChangeTurn when it finishes.
            StartCoroutine(ChaserTurnTask());
        }
    }

    protected override void SaveGimmickState()
    {
        List<int> gimmickState = new List<int>();

        // Layout for 12 panels: entries 0 to 11 are panel states, 12 to 23 are standing
        // characters, 24 is the rescue flag and 25 is the turn flag, 26 entries in all.
        for (int i = 0; i < floorPanels.Length; ++i)
        {
            gimmickState.Add((int)floorPanels[i].PanelState);
        }
        for (int i = 0; i < floorPanels.Length; ++i)
        {
            gimmickState.Add((int)floorPanels[i].StandingCharacter);
        }

        gimmickState.Add(isRescueMermaid ? 1 : 0); // 人魚が救出されているかどうか
        gimmickState.Add(isPlayerTurn ? 1 : 0); // 自分のターンかどうか

        PlayerManager.GetInstance().PlayerModel.GimmickState = gimmickState;
        PlayerManager.GetInstance().Save();
    }

    protected override void SetGimmickState(List<int> gimmickState)
    {
        if (gimmickState == null)
        {
            return;
        }

        if (gimmickState.Count < (floorPanels.Length * 2 + 2))
        {
            return;
        }

        int index = 0;

        // パネルの状態をセット
        playerStandingPanel = null;
        // The character pointers are rebuilt from the saved types. A character absent from the
        // list, such as a rescued mermaid, keeps a null pointer.
        mermaidStandingPanel = null;
        chaserStandingPanel = null;

        for (int i = 0; i < floorPanels.Length; ++i)
        {
            floorPanels[i].SetPanelState((TagGameFloorPanel.ePanelState)gimmickState[index]);

            ++index;
        }

        for (int i = 0; i < floorPanels.Length; ++i)
        {
            var type = (TagGameFloorPanel.eStandingCharacterType)gimmickState[index];
            floorPanels[i].SetCharacter(type);

            switch (type)
            {
                case TagGameFloorPanel.eStandingCharacterType.Player:
                    playerStandingPanel = floorPanels[i];
                    break;
                case TagGameFloorPanel.eStandingCharacterType.Mermaid:
                    mermaidStandingPanel = floorPanels[i];
                    break;
                case TagGameFloorPanel.eStandingCharacterType.Chaser:
                    chaserStandingPanel = floorPanels[i];
                    break;
            }

            ++index;
        }

        // After both loops index is 24, so these two lines read the rescue flag and the turn flag.
        isRescueMermaid = gimmickState[index] == 1;
        isPlayerTurn = gimmickState[index+1] == 1;
    }

    /// <summary>
    /// プレイヤーが動ける範囲を点滅させて示す
    /// </summary>
    private void EnablePanelEffect()
    {
        var nearPanels = playerStandingPanel.AdjacentPanels;

        foreach (var nearPanel in nearPanels)
        {
            if (nearPanel.CanStandOnPlayer())
            {
                nearPanel.EnableEffect();
            }
        }
    }

    /// <summary>
    /// 点滅中のパネルを全て点滅解除する
    /// </summary>
    private void DisablePanelEffect()
    {
        foreach (var floorPanel in floorPanels)
        {
            floorPanel.DisableEffect();
        }
    }

    /// <summary>
    /// パネル押下時の処理
    /// </summary>
    /// <param name="panel"></param>
    private void OnPressedFloorPanel(TagGameFloorPanel panel)
    {
        // Presses are ignored during the chaser's turn.
        if (!isPlayerTurn)
        {
            return;
        }

        if (panel.CanStandOnPlayer())
        {
            // 押されたパネルに人魚がいるなら
            if (panel.StandingCharacter == TagGameFloorPanel.eStandingCharacterType.Mermaid)
            {
                isRescueMermaid = true;
                // Once the mermaid is rescued her pointer is null, and the chaser's mermaid search
                // checks for that.
                mermaidStandingPanel = null;
            }

            // プレイヤー情報を更新
            playerStandingPanel.SetCharacter(TagGameFloorPanel.eStandingCharacterType.None);
            playerStandingPanel.UpdatePanelState();
            panel.SetCharacter(TagGameFloorPanel.eStandingCharacterType.Player);
            playerStandingPanel = panel;

            // プレイヤーのいるパネルがゴールのパネルで、人魚を救出していればクリア
            var index = System.Array.IndexOf(floorPanels, playerStandingPanel);
            // Clear needs both conditions. Reaching panel 9 before the rescue just passes the turn
            // to the chaser.
            if (index == GoalPanelIndex && isRescueMermaid)
            {
                isClear = true;
            }

            DisablePanelEffect();

            if (isClear)
            {
                if (OnClearQuizEvent != null)
                {
                    OnClearQuizEvent();
                    OnClearQuizEvent = null;
                }
            }
            else
            {
                // A winning move skips this call, so the chaser takes no turn after it.
                ChangeTurn();
            }
        }
    }

    /// <summary>
    /// 鬼のターンのAIタスク
    /// </summary>
    /// <returns></returns>
    private IEnumerator ChaserTurnTask()
    {
        // The coroutine does nothing if it is started during the player's turn.
        if (isPlayerTurn)
        {
            yield break;
        }

        // 各パネルの捜索情報を初期化
        foreach (var floorPanel in floorPanels)
        {
            floorPanel.ResetSearchState();
        }

        // プレイヤーの居場所を捜索する
        SearchAllPanel(TagGameFloorPanel.eStandingCharacterType.Player);

        // Stays null when no target is reachable, and then the chaser stays where it is.
        TagGameFloorPanel shouldMovePanel = null;

        // プレイヤーの位置が捜索できた場合
        if (playerStandingPanel.SearchedData.fromPanel != null)
        {
            // プレイヤーの位置から鬼のいるパネルまでの経路をたどり、鬼が次に移動すべきパネルを決める
            shouldMovePanel = playerStandingPanel;

            // Walks the fromPanel chain back to the step just after the chaser's panel. For
            // example, with the path chaser panel C to A to B and the player on B, B leads back to
            // A and A leads back to C, so the chaser moves to A. If the player is adjacent, the
            // loop doesn't run.
            while (shouldMovePanel.SearchedData.fromPanel != chaserStandingPanel)
            {
                shouldMovePanel = shouldMovePanel.SearchedData.fromPanel;
            }
        }
        else
        {
            // 各パネルの捜索情報を初期化
            foreach (var floorPanel in floorPanels)
            {
                floorPanel.ResetSearchState();
            }

            // 人魚の居場所を捜索する
            SearchAllPanel(TagGameFloorPanel.eStandingCharacterType.Mermaid);

            // 人魚が救出されてなくて人魚の位置が捜索できた場合
            if (mermaidStandingPanel != null && mermaidStandingPanel.SearchedData.fromPanel != null)
            {
                // 人魚の位置から鬼のいるパネルまでの経路をたどり、鬼が次に移動すべきパネルを決める
                shouldMovePanel = mermaidStandingPanel;

                while (shouldMovePanel.SearchedData.fromPanel != chaserStandingPanel)
                {
                    shouldMovePanel = shouldMovePanel.SearchedData.fromPanel;
                }
            }
        }

        yield return new WaitForSeconds(1.0f);

        // 鬼が次に移動すべきパネルが決定していた場合
        if (shouldMovePanel != null && shouldMovePanel.CanStandOnChaser())
        {
            chaserStandingPanel.SetCharacter(TagGameFloorPanel.eStandingCharacterType.None);
            chaserStandingPanel.UpdatePanelState();
            shouldMovePanel.SetCharacter(TagGameFloorPanel.eStandingCharacterType.Chaser);
            chaserStandingPanel = shouldMovePanel;
        }

        yield return new WaitForSeconds(0.5f);

        // 各パネルの捜索情報を初期化
        foreach (var floorPanel in floorPanels)
        {
            floorPanel.ResetSearchState();
        }

        // Hands the turn back, which saves the state, highlights the player's moves and disables
        // the shield.
        ChangeTurn();

        yield break;
    }

    /// <summary>
    /// すべてのパネルを捜索して、targetTypeのいる位置までの最短距離を求める
    /// </summary>
    /// <param name="targetType"></param>
    private void SearchAllPanel(TagGameFloorPanel.eStandingCharacterType targetType)
    {
        // Breadth-first search from the chaser's panel, which is seeded with itself as fromPanel
        // and 0 moves. Each dequeued panel offers its neighbours one more move. Neighbours that
        // IsTargetedForSearchOfChaser rejects are closed and never queued. A neighbour's data
        // changes only when IsUpdateSearchData accepts the candidate.
        var ArrivalConfirmedPanels = new Queue<TagGameFloorPanel>();

        ArrivalConfirmedPanels.Enqueue(chaserStandingPanel);

        chaserStandingPanel.SetSearchData(chaserStandingPanel, 0);

        while (ArrivalConfirmedPanels.Count > 0)
        {
            var frontPanel = ArrivalConfirmedPanels.Dequeue();

            foreach (var nearPanel in frontPanel.AdjacentPanels)
            {
                if (!nearPanel.IsTargetedForSearchOfChaser(targetType))
                {
                    nearPanel.IsSearchClosed = true;
                    continue;
                }

                if (nearPanel.IsUpdateSearchData(frontPanel, frontPanel.SearchedData.shortestMoves + 1))
                {
                    nearPanel.SetSearchData(frontPanel, frontPanel.SearchedData.shortestMoves + 1);
                }

                // An open neighbour is queued only once while it waits. A dequeued panel is closed
                // after its neighbours are handled, so it is never queued again.
                if (!nearPanel.IsSearchClosed && !ArrivalConfirmedPanels.Contains(nearPanel))
                {
                    ArrivalConfirmedPanels.Enqueue(nearPanel);
                }
            }

            frontPanel.IsSearchClosed = true;
        }
    }
}
