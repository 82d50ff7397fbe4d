/*
 * A five-dial combination quiz. Each dial change saves every dial's number to the player model,
 * and saved numbers are restored at Start. The judge button compares each dial with a fixed answer
 * by index and fires the clear event once when all match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DialQuiz : QuizBase 
{
    [SerializeField]
    private Dial[] dials = new Dial[5];
    [SerializeField]
    private tk2dButton judgeButton;

    int[] answer;

	// Use this for initialization
	void Start () 
    {
        string[] hints = new string[] { 
            LocalizedTextManager.GetLocalizedText("HINT_TEXT_DIAL_QUIZ_1"),
            LocalizedTextManager.GetLocalizedText("HINT_TEXT_DIAL_QUIZ_2"),
            LocalizedTextManager.GetLocalizedText("HINT_TEXT_DIAL_QUIZ_3"),
            LocalizedTextManager.GetLocalizedText("HINT_TEXT_DIAL_QUIZ_4")
        };
        SetHintText(hints);

        foreach (var dial in dials)
        {
            // Assignment rather than += leaves each dial with this single handler.
            dial.OnChangeDialNumberEvent = OnChangeDialNumber;
        }

        judgeButton.ButtonPressedEvent += OnPressedJudgeButton;

        SetGimmickState(PlayerManager.GetInstance().PlayerModel.GimmickState);

        // answer must have at least as many entries as there are dials, because judging indexes it
        // by dial index.
        answer = new int[] { 7, 7, 3, 4, 5 };
    }

    void OnChangeDialNumber()
    {
        SaveGimmickState();
    }

    protected override void SaveGimmickState()
    {
        var state = new List<int>();
        // One entry is saved per dial, in dial order, and SetGimmickState reads them back by the
        // same index.
        for (int i = 0; i < dials.Length; ++i)
        {
            state.Add(dials[i].Number);
        }

        PlayerManager.GetInstance().PlayerModel.GimmickState = state;
        PlayerManager.GetInstance().Save();
    }

    protected override void SetGimmickState(List<int> gimmickState)
    {
        // A state shorter than the dial count is ignored entirely, leaving the dials as they were;
        // entries beyond the dial count are not read.
        if (gimmickState == null || gimmickState.Count < dials.Length)
        {
            return;
        }

        for (int i = 0; i < dials.Length; ++i)
        {
            dials[i].SetNumber(gimmickState[i]);
        }
    }

    void OnPressedJudgeButton(tk2dButton button)
    {
        // isClear is recomputed on every press, so a wrong setting after solving sets it back to
        // false.
        isClear = false;
        bool[] judges = new bool[dials.Length];

        for (int i = 0; i < dials.Length; ++i)
        {
            if (dials[i].Number == answer[i])
            {
                judges[i] = true;
            }
        }

        // The quiz is cleared only when no dial mismatched. For example, dials 7,7,3,4,0 leave the
        // last judge false and play the cancel sound.
        if (judges.Where(a => a == false).Count() == 0)
        {
            isClear = true;
        }

        if (isClear)
        {
            SoundManager.GetInstance().PlaySE(SoundManager.eSETable.SE1207);

            if (OnClearQuizEvent != null)
            {
                OnClearQuizEvent();
                OnClearQuizEvent = null;
            }
        }
        else
        {
            SoundManager.GetInstance().PlayCancel();
        }
    }
}
