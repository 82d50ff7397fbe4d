/*
 * Runs a puzzle in which the player sets each of nine slide buttons to a sprite, then presses a
 * judge button to compare them with a fixed answer list. Each slide press writes every button's
 * sprite index to the player model and saves it. Start reads that list back, so the choices
 * persist. A full match plays a sound and raises OnClearQuizEvent, at most once per instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 間違い探しのギミック
/// </summary>
public class PictureMatchingQuiz : QuizBase
{
    /// <summary>
    /// スプライトの種類
    /// </summary>
    public enum eSpriteTypes
    {
        /// <summary>
        /// Members keep their default values: None 0, Fish 1, Shellfish 2, Jewel 3. The judge
        /// compares them as ints with each button's ActiveSpriteIndex, so this order must match the
        /// sprite order inside the buttons.
        /// </summary>
        None, // 空白
        Fish, // 魚
        Shellfish, // 貝
        Jewel // 宝石
    }

    [SerializeField]
    private tk2dButton judgeButton;

    [SerializeField]
    private SpriteSlideButton[] spriteSlideButtons = new SpriteSlideButton[9];

    /// <summary>
    /// Holds the expected sprite for each button. Entry i is checked against spriteSlideButtons[i],
    /// so it needs at least as many entries as there are buttons.
    /// </summary>
    private eSpriteTypes[] answers;

    private void Start()
    {
        string[] hintText = new string[3];
        hintText[0] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_PICTURE_MATCHING_QUIZ_1");
        hintText[1] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_PICTURE_MATCHING_QUIZ_2");
        hintText[2] = LocalizedTextManager.GetLocalizedText("HINT_TEXT_PICTURE_MATCHING_QUIZ_3");

        SetHintText(hintText);

        foreach (var spriteSlideButton in spriteSlideButtons)
        {
            spriteSlideButton.OnPressedButtonEvent = OnPressedButton;
            // Every button starts at sprite 0. The restore below overwrites this only when a long
            // enough saved list exists.
            spriteSlideButton.SetSprite(0);
        }

        SetGimmickState(PlayerManager.GetInstance().PlayerModel.GimmickState);

        answers = new eSpriteTypes[9];
        answers[0] = eSpriteTypes.Fish;
        answers[1] = eSpriteTypes.Fish;
        answers[2] = eSpriteTypes.Shellfish;
        answers[3] = eSpriteTypes.Fish;
        answers[4] = eSpriteTypes.Shellfish;
        answers[5] = eSpriteTypes.None;
        answers[6] = eSpriteTypes.None;
        answers[7] = eSpriteTypes.Jewel;
        answers[8] = eSpriteTypes.Jewel;

        judgeButton.ButtonPressedEvent += OnPressedJudgeButton;
    }

    private void OnPressedButton()
    {
        SaveGimmickState();
    }

    protected override void SaveGimmickState()
    {
        List<int> gimmickState = new List<int>();

        for (int i = 0; i < spriteSlideButtons.Length; ++i)
        {
            // Stores one entry per button in array order, the same layout that SetGimmickState
            // reads back by index.
            gimmickState.Add(spriteSlideButtons[i].ActiveSpriteIndex);
        }

        PlayerManager.GetInstance().PlayerModel.GimmickState = gimmickState;
        PlayerManager.GetInstance().Save();
    }

    protected override void SetGimmickState(List<int> gimmickState)
    {
        // A missing or too short list leaves the buttons as they are, instead of reading past its
        // end.
        if (gimmickState == null || gimmickState.Count < spriteSlideButtons.Length)
        {
            return;
        }

        for (int i = 0; i < spriteSlideButtons.Length; ++i)
        {
            spriteSlideButtons[i].SetSprite(gimmickState[i]);
        }
    }

    /// <summary>
    /// 判定ボタン押下時の処理
    /// </summary>
    /// <param name="button"></param>
    private void OnPressedJudgeButton(tk2dButton button)
    {
        isClear = false;

        var values = new bool[spriteSlideButtons.Length];

        for (var i = 0; i < spriteSlideButtons.Length; ++i)
        {
            if (spriteSlideButtons[i].ActiveSpriteIndex == (int)answers[i])
            {
                values[i] = true;
            }
        }

        // The count of false entries is zero only when every button matched. For example, one
        // button showing Jewel (3) where Fish (1) is expected leaves one false entry and plays the
        // cancel sound.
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
                // The event is cleared after the call, so it fires once; later correct judgements
                // only play the sound.
                OnClearQuizEvent = null;
            }
        }
        else
        {
            SoundManager.GetInstance().PlayCancel();
        }
    }
}
