/*
 * Plays the Animator state named "Story" followed by the number, so 3 plays the state "Story3".
 */
using UnityEngine;

/// <summary>
/// ストーリーのアニメーションを制御するクラス.
/// </summary>
[RequireComponent(typeof(Animator))]
public class StoryAnimatorController : MonoBehaviour
{
	const string StoryStateName = "Story";

	/// <summary>
	/// 指定された番号のストーリーを再生する
	/// </summary>
	public void PlayScene(int storyNum)
	{
		this.GetComponent<Animator>().Play(StoryStateName + storyNum);
	}
}
