/*
 * Each frame, checks the current state on layer 0 of the Animator. Once its normalized time
 * reaches 1, it calls OnFinishedEvent one time and then stops checking.
 */
using UnityEngine;

/// <summary>
/// アニメーターのステートの再生終了を通知するクラス.
/// </summary>
[RequireComponent(typeof(Animator))]
public class AnimatorStateChecker : MonoBehaviour
{
	Animator animator;

	bool isFinished;

	public System.Action OnFinishedEvent;

	void Awake()
	{
		this.animator = this.GetComponent<Animator>();
	}

	void Update()
	{
		if(isFinished || OnFinishedEvent == null)
		{
			return;
		}
		if(animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
		{
			isFinished = true;
			OnFinishedEvent();
		}
	}
}
