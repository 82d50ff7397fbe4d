/*
 * Runs a puzzle with twelve toggle buttons in which the player must switch on exactly the listed
 * ones and leave the rest off, then press the judge button. Each toggle saves every button's state
 * to the player model as 1 or 0, and Start restores them. A correct set plays a sound and raises
 * OnClearQuizEvent once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// トグルボタンを使った（海にいるもの）のギミック
/// </summary>
public class ToggleButtonQuiz_Sea : QuizBase
{
    [SerializeField]
    private ToggleButton[] toggleButtons = new ToggleButton[12];

    [SerializeField]
    private tk2dButton judgeButton;

    private List<int> answers;

    private void Start()
    {
        string[] hintText = new string[3];
        hintText[0] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_TOGGLE_BUTTON_QUIZ_SEA_1");
        hintText[1] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_TOGGLE_BUTTON_QUIZ_SEA_2");
        hintText[2] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_TOGGLE_BUTTON_QUIZ_SEA_3");

        SetHintText(hintText);

        // Buttons 0, 2, 5, 6 and 10 must be on; the other seven must be off.
        answers = new List<int>();
        answers.Add(0);
        answers.Add(2);
        answers.Add(5);
        answers.Add(6);
        answers.Add(10);

        foreach (var toggleButton in toggleButtons)
        {
            toggleButton.OnToggleEvent = OnChangeToggle;
        }

        judgeButton.ButtonPressedEvent += OnPressedJudgeButton;

        SetGimmickState(PlayerManager.GetInstance().PlayerModel.GimmickState);
    }

    public void OnChangeToggle()
    {
        // Returns without saving when the array is not set.
        if (toggleButtons == null)
        {
            return;
        }
        
        SaveGimmickState();
    }

    protected override void SaveGimmickState()
    {
        List<int> gimmickState = new List<int>();

        for (int i = 0; i < toggleButtons.Length; ++i)
        {
            // Stores one entry per button, in button order, for the indexed restore.
            gimmickState.Add(toggleButtons[i].IsOn ? 1 : 0);
        }

        PlayerManager.GetInstance().PlayerModel.GimmickState = gimmickState;
        PlayerManager.GetInstance().Save();
    }

    protected override void SetGimmickState(List<int> gimmickState)
    {
        if (gimmickState == null || gimmickState.Count < toggleButtons.Length)
        {
            return;
        }

        for (int i = 0; i < toggleButtons.Length; ++i)
        {
            // Only a stored 1 means on; any other value switches the button off.
            if (gimmickState[i] == 1)
            {
                toggleButtons[i].On();
            }
            else
            {
                toggleButtons[i].Off();
            }
        }
    }

    /// <summary>
    /// 判定ボタン押下時の処理
    /// </summary>
    /// <param name="button"></param>
    private void OnPressedJudgeButton(tk2dButton button)
    {
        isClear = false;

        var values = new bool[toggleButtons.Length];

        for (int i = 0; i < toggleButtons.Length; ++i)
        {
            // Listed buttons must be on and the others off. For example, turning on only 0, 2, 5
            // and 6 leaves values[10] false and plays the cancel sound.
            if (answers.Contains(i))
            {
                values[i] = toggleButtons[i].IsOn;
            }
            else
            {
                values[i] = !toggleButtons[i].IsOn;
            }
        }

        // Clear needs every entry to be true.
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
