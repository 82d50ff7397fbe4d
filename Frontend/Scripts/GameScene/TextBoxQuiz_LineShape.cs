/*
 * Runs a one-box text puzzle that clears when the entry equals one of three accepted spellings:
 * hiragana, katakana or kanji. The save and restore hooks are empty, so entries are not kept. A
 * match plays a sound and raises OnClearQuizEvent once.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// テキストボックスを使った（形は線）のギミック
/// </summary>
public class TextBoxQuiz_LineShape : QuizBase
{
    [SerializeField]
    private TextBox textBox;

    [SerializeField]
    private tk2dButton judgeButton;

    private string[] answers = new string[] { "さかな", "サカナ", "魚" };

    private void Start()
    {
        string[] hintText = new string[3];
        hintText[0] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_TEXT_BOX_QUIZ_LINE_SHAPE_1");
        hintText[1] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_TEXT_BOX_QUIZ_LINE_SHAPE_2");
        hintText[2] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_TEXT_BOX_QUIZ_LINE_SHAPE_3");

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

        // Contains uses exact ordinal equality, so extra spaces or half-width katakana fail. A
        // null entry matches nothing because the array holds no null.
        if (answers.Contains(textBox.InputText))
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
