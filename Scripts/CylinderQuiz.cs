/*
 * Defines a quiz base with hint dialogs and a clear flag, and a two-cylinder water puzzle built on
 * it. The left cylinder holds 5 units and the right 3, and the puzzle is solved when the left
 * holds exactly 4. Each button press starts a gauge animation coroutine, and the unit counts
 * change only in its finished callback; after that the state is saved to the player model and the
 * clear condition is checked. While either gauge animates, presses are ignored and a shield
 * collider is enabled. A saved state restores both counts and gauges at Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base for quiz components. Subclasses call SetHintText with their hints, set isClear and fire
/// OnClearQuizEvent when solved, and save and restore their puzzle state through the two abstract
/// methods, which CylinderQuiz and DialQuiz back with the player model's GimmickState list.
/// </summary>
public abstract class QuizBase : MonoBehaviour
{
    protected bool isClear;
    public bool IsClear { get { return isClear; } }
    public System.Action OnClearQuizEvent;

    private List<string> hintTexts;
    /// <summary>
    /// Returns 0 until SetHintText has been called.
    /// </summary>
    public int HintCount
    {
        get
        {
            if (hintTexts == null)
            {
                return 0;
            }

            return hintTexts.Count;
        }
    }

    /// <summary>
    /// Replaces any earlier hints; the same list is reused and refilled in the given order.
    /// </summary>
    protected void SetHintText(string[] texts)
    {
        if (hintTexts == null)
        {
            hintTexts = new List<string>();
        }

        hintTexts.Clear();

        foreach (string t in texts)
        {
            hintTexts.Add(t);
        }
    }

    public void ShowHintDialog(int index, System.Action OnPressedMoreHintButtonEvent)
    {
        if (hintTexts == null)
        {
            return;
        }
        // An index outside 0 to HintCount-1 shows nothing, so stepping past the last hint opens no
        // dialog.
        if (index < 0 || hintTexts.Count <= index)
        {
            return;
        }

        DialogBuilder builder = new DialogBuilder();
        builder.SetTitle(LocalizedTextManager.GetLocalizedText("DIALOG_TITLE_HINT"));
        builder.SetMessage(hintTexts[index]);
        // The positive button hands control back through the given callback, and the negative
        // button has no handler.
        builder.SetPositiveButton(LocalizedTextManager.GetLocalizedText("POSITIVE_TEXT_MORE_HINT"), OnPressedMoreHintButtonEvent);
        builder.SetNegativeButton(LocalizedTextManager.GetLocalizedText("NEGATIVE_TEXT_RETURN"), null);
        DialogManager.GetInstance().ShowDialog(builder);
    }

    protected abstract void SaveGimmickState();
    protected abstract void SetGimmickState(List<int> gimmickState);
}

public class CylinderQuiz : QuizBase
{
    /// <summary>
    /// Capacities and the target are whole units; the gauges show them multiplied by 100.
    /// </summary>
    private const int LeftMaxAmount = 5;
    private const int RightMaxAmount = 3;
    private const int AnswerAmount = 4;

    [SerializeField]
    private tk2dButton leftPourButton;
    [SerializeField]
    private tk2dButton rightPourButton;
    [SerializeField]
    private tk2dButton leftDrainButton;
    [SerializeField]
    private tk2dButton rightDrainButton;
    [SerializeField]
    private tk2dButton moveToRightButton;
    [SerializeField]
    private tk2dButton moveToLeftButton;
    [SerializeField]
    private LerpedGauge leftWater;
    [SerializeField]
    private LerpedGauge rightWater;

    /// <summary>
    /// Enabled while a water animation runs and disabled when it finishes.
    /// </summary>
    [SerializeField]
    private BoxCollider shieldCollider;

    /// <summary>
    /// Unit counts are updated only when an animation finishes, so during an animation they still
    /// hold the old levels.
    /// </summary>
    private int currentLeftAmount;
    private int currentRightAmount;

    // Use this for initialization
    void Start()
    {
        string[] hints = new string[] {
            LocalizedTextManager.GetLocalizedText("HINT_TEXT_CYLINDER_QUIZ_1"),
            LocalizedTextManager.GetLocalizedText("HINT_TEXT_CYLINDER_QUIZ_2"),
            LocalizedTextManager.GetLocalizedText("HINT_TEXT_CYLINDER_QUIZ_3")
        };
        SetHintText(hints);

        leftPourButton.ButtonPressedEvent += OnPressedLeftPourButton;
        rightPourButton.ButtonPressedEvent += OnPressedRightPourButton;
        leftDrainButton.ButtonPressedEvent += OnPressedLeftDrainButton;
        rightDrainButton.ButtonPressedEvent += OnPressedRightDrainButton;

        moveToLeftButton.ButtonPressedEvent += OnPressedMoveToLeftButton;
        moveToRightButton.ButtonPressedEvent += OnPressedMoveToRightButton;

        var leftGaugeController = leftWater.GetComponent<GaugeController>();
        var rightGaugeController = rightWater.GetComponent<GaugeController>();

        // Gauges start empty, in 100 per unit of water (500 and 300); SetGimmickState then
        // overwrites them when a saved state exists.
        leftGaugeController.SetGaugeValue(0, 500);
        rightGaugeController.SetGaugeValue(0, 300);

        // This must come after the gauge reset above, or a restored state would be set back to
        // empty.
        SetGimmickState(PlayerManager.GetInstance().PlayerModel.GimmickState);

        shieldCollider.enabled = false;
    }

    #region Button Events
    private void OnPressedLeftPourButton(tk2dButton button)
    {
        // The decide sound plays even when the press is then ignored because a gauge is still
        // animating.
        SoundManager.GetInstance().PlayDecide();
        // Both gauges are checked so a pour cannot start while a transfer between the cylinders is
        // animating.
        if (leftWater.IsAnimated || rightWater.IsAnimated)
        {
            return;
        }
        // Arguments are gauge, to, from and max, so this fills the left cylinder from its current
        // level up to 5.
        StartCoroutine(WaterAnimationTask(leftWater, LeftMaxAmount, currentLeftAmount, LeftMaxAmount, () =>
        {
            currentLeftAmount = LeftMaxAmount;
            SaveGimmickState();
            CheckClearCondition();
        }));
    }

    private void OnPressedRightPourButton(tk2dButton button)
    {
        SoundManager.GetInstance().PlayDecide();
        if (leftWater.IsAnimated || rightWater.IsAnimated)
        {
            return;
        }
        StartCoroutine(WaterAnimationTask(rightWater, RightMaxAmount, currentRightAmount, RightMaxAmount, () =>
        {
            currentRightAmount = RightMaxAmount;
            SaveGimmickState();
            CheckClearCondition();
        }));
    }

    private void OnPressedLeftDrainButton(tk2dButton button)
    {
        SoundManager.GetInstance().PlayDecide();
        if (leftWater.IsAnimated || rightWater.IsAnimated)
        {
            return;
        }
        // Draining animates from the current level down to 0 out of 5.
        StartCoroutine(WaterAnimationTask(leftWater, 0, currentLeftAmount, LeftMaxAmount, () =>
        {
            currentLeftAmount = 0;
            SaveGimmickState();
            CheckClearCondition();
        }));
    }

    private void OnPressedRightDrainButton(tk2dButton button)
    {
        SoundManager.GetInstance().PlayDecide();
        if (leftWater.IsAnimated || rightWater.IsAnimated)
        {
            return;
        }
        StartCoroutine(WaterAnimationTask(rightWater, 0, currentRightAmount, RightMaxAmount, () =>
        {
            currentRightAmount = 0;
            SaveGimmickState();
            CheckClearCondition();
        }));
    }

    private void OnPressedMoveToLeftButton(tk2dButton button)
    {
        SoundManager.GetInstance().PlayDecide();
        // A full left cylinder cannot take more, so nothing animates.
        if (currentLeftAmount == LeftMaxAmount)
        {
            return;
        }
        if (leftWater.IsAnimated || rightWater.IsAnimated)
        {
            return;
        }

        // diff is the room left in the left cylinder. With left 2 and right 3, diff is 3 ≥ 3, so
        // all 3 units move and the result is left 5, right 0. With left 4 and right 3, diff is 1 <
        // 3, so the result is left 5, right 2.
        int diff = LeftMaxAmount - currentLeftAmount;
        if (diff >= currentRightAmount)
        {
            // Both coroutines run side by side. This callback reads currentRightAmount when it
            // fires, so it must run before the right cylinder's callback sets that value to 0.
            StartCoroutine(WaterAnimationTask(leftWater, currentLeftAmount + currentRightAmount, currentLeftAmount, LeftMaxAmount, () =>
            {
                currentLeftAmount += currentRightAmount;
            }));
            // Only this second callback saves and checks the clear condition, so each transfer
            // saves once.
            StartCoroutine(WaterAnimationTask(rightWater, 0, currentRightAmount, RightMaxAmount, () =>
            {
                currentRightAmount = 0;
                SaveGimmickState();
                CheckClearCondition();
            }));
        }
        else
        {
            // diff is a local captured by both callbacks, so each adds or subtracts the same
            // amount whichever finishes first.
            StartCoroutine(WaterAnimationTask(leftWater, currentLeftAmount + diff, currentLeftAmount, LeftMaxAmount, () =>
            {
                currentLeftAmount += diff;
            }));
            StartCoroutine(WaterAnimationTask(rightWater, currentRightAmount - diff, currentRightAmount, RightMaxAmount, () =>
            {
                currentRightAmount -= diff;
                SaveGimmickState();
                CheckClearCondition();
            }));
        }
    }

    private void OnPressedMoveToRightButton(tk2dButton button)
    {
        SoundManager.GetInstance().PlayDecide();
        if (currentRightAmount == RightMaxAmount)
        {
            return;
        }
        if (leftWater.IsAnimated || rightWater.IsAnimated)
        {
            return;
        }

        // Mirrors the move to the left. With left 5 and right 0, diff is 3 < 5, so the result is
        // right 3, left 2. With left 2 and right 1, diff is 2 ≥ 2, so the result is right 3, left
        // 0.
        int diff = RightMaxAmount - currentRightAmount;
        if (diff >= currentLeftAmount)
        {
            // As on the left side, this callback reads currentLeftAmount and needs to run before
            // the left callback sets it to 0.
            StartCoroutine(WaterAnimationTask(rightWater, currentRightAmount + currentLeftAmount, currentRightAmount, RightMaxAmount, () =>
            {
                currentRightAmount += currentLeftAmount;
            }));
            StartCoroutine(WaterAnimationTask(leftWater, 0, currentLeftAmount, LeftMaxAmount, () =>
            {
                currentLeftAmount = 0;
                SaveGimmickState();
                CheckClearCondition();
            }));
        }
        else
        {
            StartCoroutine(WaterAnimationTask(rightWater, currentRightAmount + diff, currentRightAmount, RightMaxAmount, () =>
            {
                currentRightAmount += diff;
            }));
            StartCoroutine(WaterAnimationTask(leftWater, currentLeftAmount - diff, currentLeftAmount, LeftMaxAmount, () =>
            {
                currentLeftAmount -= diff;
                SaveGimmickState();
                CheckClearCondition();
            }));
        }
    }
    #endregion

    /// <summary>
    /// Starts the gauge animation with the shield enabled, then polls IsAnimated once per frame
    /// until it ends. After that it runs the finished callback and only then disables the shield.
    /// </summary>
    private IEnumerator WaterAnimationTask(LerpedGauge gauge, int to, int from, int max, System.Action finishedEvent)
    {
        shieldCollider.enabled = true;
        gauge.StartGaugeAnimation(to, from, max);
        while (gauge.IsAnimated)
        {
            yield return null;
        }
        if (finishedEvent != null)
        {
            finishedEvent();
        }
        shieldCollider.enabled = false;
    }
   
    protected override void SaveGimmickState()
    {
        var state = new List<int>();
        // Order is right then left. SetGimmickState reads index 0 as right and index 1 as left, so
        // the two methods must change together.
        state.Add(currentRightAmount);
        state.Add(currentLeftAmount);

        PlayerManager.GetInstance().PlayerModel.GimmickState = state;
        // Save on the player manager is called after every finished action.
        PlayerManager.GetInstance().Save();
    }

    protected override void SetGimmickState(List<int> gimmickState)
    {
        // A missing state, or one with fewer than 2 entries, leaves the counts at 0 and the gauges
        // as Start set them.
        if (gimmickState == null || gimmickState.Count < 2)
        {
            return;
        }

        currentRightAmount = gimmickState[0];
        currentLeftAmount = gimmickState[1];

        // Gauge values are units times 100, so a saved right count of 2 shows as 200 of 300.
        rightWater.GetComponent<GaugeController>().SetGaugeValue(currentRightAmount * 100, RightMaxAmount * 100);
        leftWater.GetComponent<GaugeController>().SetGaugeValue(currentLeftAmount * 100, LeftMaxAmount * 100);
    }

    private void CheckClearCondition()
    {
        // Only the left count decides; the right may hold anything when the left reaches 4.
        if (currentLeftAmount == AnswerAmount)
        {
            isClear = true;
        }
        // isClear is never reset in this class, so once the puzzle is solved every later finished
        // action plays the clear sound again. OnClearQuizEvent fires only once because it is
        // nulled after the call.
        if (isClear)
        {
            SoundManager.GetInstance().PlaySE(SoundManager.eSETable.SE1207);

            if (OnClearQuizEvent != null)
            {
                OnClearQuizEvent();
                OnClearQuizEvent = null;
            }
        }
    }
}
