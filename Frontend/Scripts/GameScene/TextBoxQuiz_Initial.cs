/*
 * Runs a puzzle with two text boxes whose entries must each equal one letter. The comparison uses
 * the current culture and ignores case and character width. The save and restore hooks are empty,
 * so the keyboard-close callback stores nothing. A match plays a sound and raises OnClearQuizEvent
 * once.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// テキストボックスを使った（頭文字）のギミック
/// </summary>
public class TextBoxQuiz_Initial : QuizBase
{
    [SerializeField]
    private TextBox[] textBoxes = new TextBox[2];

    [SerializeField]
    private tk2dButton judgeButton;

    private string[] answer;

    private CompareInfo compareInfo;

    private void Start()
    {
        string[] hintText = new string[3];
        hintText[0] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_TEXT_BOX_QUIZ_INITIAL_1");
        hintText[1] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_TEXT_BOX_QUIZ_INITIAL_2");
        hintText[2] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_TEXT_BOX_QUIZ_INITIAL_3");

        SetHintText(hintText);

        // Box i is checked against answer[i]: "I" for the first box and "E" for the second.
        answer = new string[2];
        answer[0] = "I";
        answer[1] = "E";
        
        foreach (var textBox in textBoxes)
        {
            textBox.OnClosedKeyboardEvent = OnClosedKeyboard;
            textBox.KeyboardType = TouchScreenKeyboardType.ASCIICapable;
        }

        judgeButton.ButtonPressedEvent += OnPressedJudgeButton;

        // Captured once here and reused for every judgement.
        compareInfo = CultureInfo.CurrentCulture.CompareInfo;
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

        var values = new bool[textBoxes.Length];

        for (int i = 0; i < textBoxes.Length; ++i)
        {
            // 文字列比較
            if (compareInfo.Compare(textBoxes[i].InputText, answer[i], CompareOptions.IgnoreWidth | CompareOptions.IgnoreCase) == 0)
            {
                values[i] = true;
            }
        }

        // Clear needs both boxes to match.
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
