/*
 * Runs a puzzle with five reels and five number dials. The start button spins every reel, each
 * stop button halts the reel at its own array index, and the judge button checks only the dial
 * numbers against a fixed code. Dial changes are saved to the player model and restored in Start,
 * while reel positions are neither saved nor judged. A correct code plays a sound and raises
 * OnClearQuizEvent once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// スロットのギミック
/// </summary>
public class SlotQuiz : QuizBase
{
    [SerializeField]
    private tk2dButton slotStartButton;

    [SerializeField]
    private Dial[] dials = new Dial[5];

    [SerializeField]
    private tk2dButton[] slotStopButtons = new tk2dButton[5];

    [SerializeField]
    private tk2dButton judgeButton;

    [SerializeField]
    private ReelController[] reels = new ReelController[5];

    private int[] answers;

    private void Start()
    {
        string[] hintText = new string[3];
        hintText[0] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_SLOT_QUIZ_1");
        hintText[1] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_SLOT_QUIZ_2");
        hintText[2] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_SLOT_QUIZ_3");

        SetHintText(hintText);

        slotStartButton.ButtonPressedEvent += OnPressedSlotStartButton;
        foreach (var dial in dials)
        {
            // Assignment replaces any earlier handler, so each dial reports only to this quiz.
            dial.OnChangeDialNumberEvent = OnChangeDialNumber;
        }
        foreach (var slotStopButton in slotStopButtons)
        {
            slotStopButton.ButtonPressedEvent += OnPressedSlotStopButton;
        }
        judgeButton.ButtonPressedEvent += OnPressedJudgeButton;

        // Restores the dial numbers before the reel defaults and answers are set. The restore
        // reads only the dials.
        SetGimmickState(PlayerManager.GetInstance().PlayerModel.GimmickState);

        // Gives each reel its starting value by index. The array holds five values, so the reels
        // array must not be longer.
        int[] defaultNumbers = new int[5] { 1, 3, 0, 2, 4 };
        for (int i = 0; i < reels.Length; ++i)
        {
            reels[i].DefaultReelNum = defaultNumbers[i];
        }

        // Dial i must show answers[i], so the code is 7, 2, 4, 6, 9 in dial order.
        answers = new int[5];
        answers[0] = 7;
        answers[1] = 2;
        answers[2] = 4;
        answers[3] = 6;
        answers[4] = 9;
    }

    /// <summary>
    /// スロットスタートボタン押下時の処理
    /// </summary>
    /// <param name="button"></param>
    private void OnPressedSlotStartButton(tk2dButton button)
    {
        SoundManager.GetInstance().PlayDecide();

        foreach (var reel in reels)
        {
            // All reels are started together with the same argument.
            reel.Lottery(20.0f);
        }
    }

    /// <summary>
    /// スロット停止ボタン押下時の処理
    /// </summary>
    /// <param name="button"></param>
    private void OnPressedSlotStopButton(tk2dButton button)
    {
        SoundManager.GetInstance().PlaySE(SoundManager.eSETable.SE1020);

        // The stop button is found by its position in slotStopButtons, so stop button i controls
        // reels[i]. A button that is not in the array gives -1, and an index past the reel count
        // is ignored; the sound has already played in both cases.
        int index = System.Array.IndexOf(slotStopButtons, button);

        if (index >= 0 && index < reels.Length)
        {
            reels[index].Stop();
        }
    }

    private void OnChangeDialNumber()
    {
        SaveGimmickState();
    }

    protected override void SaveGimmickState()
    {
        List<int> gimmickState = new List<int>();

        for (int i = 0; i < dials.Length; ++i)
        {
            // Stores one number per dial in order, matching the indexed read in SetGimmickState.
            gimmickState.Add(dials[i].Number);
        }

        PlayerManager.GetInstance().PlayerModel.GimmickState = gimmickState;
        PlayerManager.GetInstance().Save();
    }

    protected override void SetGimmickState(List<int> gimmickState)
    {
        // Skips the restore for a missing or too short list, which leaves the dials unchanged.
        if (gimmickState == null || gimmickState.Count < dials.Length)
        {
            return;
        }

        for (int i = 0; i < dials.Length; ++i)
        {
            dials[i].SetNumber(gimmickState[i]);
        }
    }

    /// <summary>
    /// 判定ボタン押下時の処理
    /// </summary>
    /// <param name="button"></param>
    private void OnPressedJudgeButton(tk2dButton button)
    {
        isClear = false;

        var values = new bool[dials.Length];

        for (int i = 0; i < dials.Length; ++i)
        {
            if (dials[i].Number == answers[i])
            {
                values[i] = true;
            }
        }

        // Clear needs every dial to equal its answer. Dials set to 7, 2, 4, 6, 8 leave the last
        // entry false and play the cancel sound.
        if (values.Where(a => !a).Count() == 0)
        {
            isClear = true;
        }

        if (isClear)
        {
            SoundManager.GetInstance().PlaySE(SoundManager.eSETable.SE1207);

            if (OnClearQuizEvent != null)
            {
                OnClearQuizEvent();
                // Cleared after the call, so the clear event fires only once.
                OnClearQuizEvent = null;
            }
        }
        else
        {
            SoundManager.GetInstance().PlayCancel();
        }
    }
}
