/*
 * Runs a one-box text puzzle that clears when the entry exactly equals either the katakana or the
 * hiragana spelling in Answers. The save and restore hooks are empty, so nothing persists. A match
 * plays a sound and raises OnClearQuizEvent once.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// テキストボックスを使った（パチモン）のギミック
/// </summary>
public class TextBoxQuiz_Pachimon : QuizBase
{
    [SerializeField]
    private TextBox textBox;

    [SerializeField]
    private tk2dButton judgeButton;

    private string[] Answers = new string[] { "アニマルモンスター", "あにまるもんすたー" };

    private void Start()
    {
        string[] hintText = new string[3];
        hintText[0] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_TEXT_BOX_QUIZ_PACHIMON_1");
        hintText[1] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_TEXT_BOX_QUIZ_PACHIMON_2");
        hintText[2] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_TEXT_BOX_QUIZ_PACHIMON_3");

        SetHintText(hintText);

        textBox.OnClosedKeyboardEvent = OnClosedKeyboard;

        judgeButton.ButtonPressedEvent += OnPressedJudgeButton;
    }

    private void OnClosedKeyboard(string text)
    {
        SaveGimmickState();
    }

    protected override void SaveGimmickState()
    {
    }

    protected override void SetGimmickState(List<int> gimmickState)
    {
    }

    /// <summary>
    /// 判定ボタン押下時の処理
    /// </summary>
    /// <param name="button"></param>
    private void OnPressedJudgeButton(tk2dButton button)
    {
        isClear = false;

        foreach (var answer in Answers)
        {
            // string.Equals compares ordinally and case-sensitively. Every answer is checked
            // without stopping, and isClear only moves from false to true, so one match is enough.
            // A null entry never matches.
            if (string.Equals(answer, textBox.InputText))
            {
                isClear = true;
            }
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
