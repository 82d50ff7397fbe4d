using UnityEngine;

/// <summary>
/// ゲージの表示を制御するクラス.
/// </summary>
public class GaugeController : MonoBehaviour
{
    [SerializeField]
    private tk2dBaseSprite gaugeSprite;

    /// <summary>
    /// value / max の割合でゲージを表示する
    /// </summary>
    public void SetGaugeValue(int value, int max)
    {
        Vector3 scale = gaugeSprite.scale;
        scale.y = (float)value / max;
        gaugeSprite.scale = scale;
    }
}
