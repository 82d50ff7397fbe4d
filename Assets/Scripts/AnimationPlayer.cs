/*
 * Plays the clip at the given position in the Animation's list of clip names. An index outside
 * that list is ignored, and nothing plays.
 */
using UnityEngine;

/// <summary>
/// 番号を指定してアニメーションクリップを再生するクラス.
/// </summary>
[RequireComponent(typeof(Animation))]
public class AnimationPlayer : MonoBehaviour
{
    public void Play(int clipIndex)
    {
        var anim = this.GetComponent<Animation>();
        string[] names = anim.GetAnimationNames();

        if (0 <= clipIndex && clipIndex < names.Length)
        {
            anim.Play(names[clipIndex]);
        }
    }
}
