/*
 * Moves a GaugeController from one value to another over half a second in a coroutine. IsAnimated
 * stays true until the last step sets the exact target.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ゲージを補間しながら動かすクラス.
/// </summary>
[RequireComponent(typeof(GaugeController))]
public class LerpedGauge : MonoBehaviour
{
    private const float AnimationTime = 0.5f;

    private GaugeController gaugeController;

    private bool isAnimated;
    public bool IsAnimated { get { return isAnimated; } }

    void Awake()
    {
        gaugeController = GetComponent<GaugeController>();
    }

    /// <summary>
    /// fromからtoまでゲージを動かす
    /// </summary>
    public void StartGaugeAnimation(int to, int from, int max)
    {
        isAnimated = true;
        // The target comes first in the arguments. Values are scaled by 100 before the lerp is
        // truncated to int, so the gauge moves in hundredths rather than whole steps. From 2 to 3
        // of max 5, it runs from 200 to 300 out of 500 and shows 250 halfway.
        StartCoroutine(GaugeAnimationTask(to * 100, from * 100, max * 100));
    }

    private IEnumerator GaugeAnimationTask(int to, int from, int max)
    {
        float time = 0f;
        while (time < AnimationTime)
        {
            gaugeController.SetGaugeValue((int)Mathf.Lerp(from, to, time / AnimationTime), max);
            yield return null;
            time += Time.deltaTime;
        }
        gaugeController.SetGaugeValue(to, max);
        isAnimated = false;
    }
}
