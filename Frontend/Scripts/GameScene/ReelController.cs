/*
 * Shows one digit and, while spinning, moves it forward in Update at speed steps per second,
 * wrapping from 9 to 0. Lottery starts the spin, Stop freezes it on the digit shown, and
 * DefaultReelNum only takes effect while stopped.
 */
using UnityEngine;

/// <summary>
/// スロットのリールを制御するクラス
/// </summary>
public class ReelController : MonoBehaviour
{
    [SerializeField]
    private tk2dTextMesh reelText;

    /// <summary>
    /// 表示中の数字
    /// </summary>
    private int reelNum;

    private bool isSpinning;

    /// <summary>
    /// 1秒間に数字が進む回数
    /// </summary>
    private float speed;

    /// <summary>
    /// 次の数字に進むまでの進み具合
    /// </summary>
    private float progress;

    /// <summary>
    /// 停止中に表示する数字
    /// </summary>
    public int DefaultReelNum
    {
        set
        {
            if (!isSpinning)
            {
                reelNum = value;
                reelText.text = reelNum.ToString();
            }
        }
    }

    private void Update()
    {
        if (!isSpinning)
        {
            return;
        }

        // Fractional progress carries over between frames. At speed 12 with a 0.1 s frame,
        // progress gains 1.2, the reel moves 1 step and 0.2 is kept; from 9, one step shows 0.
        progress += Time.deltaTime * speed;
        int steps = (int)progress;
        progress -= steps;
        reelNum = (reelNum + steps) % 10;
        reelText.text = reelNum.ToString();
    }

    /// <summary>
    /// リールを回し始める
    /// </summary>
    /// <param name="speed">1秒間に数字が進む回数</param>
    public void Lottery(float speed)
    {
        this.speed = speed;
        isSpinning = true;
    }

    /// <summary>
    /// 表示中の数字でリールを止める
    /// </summary>
    public void Stop()
    {
        isSpinning = false;
    }
}
