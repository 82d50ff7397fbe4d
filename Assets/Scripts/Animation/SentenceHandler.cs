/*
 * Steps an Animator through a sequence one press at a time. FinishSentence starts a coroutine that
 * waits for a primary mouse or touch press and then fires the "next" trigger. FinishChapter raises
 * OnFinishedChapter when a listener is attached.
 */
using System.Collections.Generic;

using UnityEngine;

[RequireComponent(typeof(Animator))]
public class SentenceHandler : MonoBehaviour
{
	Animator animator;

	const string SentenceTriggerName = "next";
	
	public System.Action OnFinishedChapter;
	
	void Awake()
	{
		this.animator = this.GetComponent<Animator>();
	}
	public void FinishSentence()
	{
		// Each call starts its own coroutine, so two pending calls both fire the trigger on the
		// same press.
		this.StartCoroutine(this.WaitTouchEvent());
	}

	System.Collections.IEnumerator WaitTouchEvent()
	{
		while(!Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		animator.SetTrigger(SentenceTriggerName);
	}
	public void FinishChapter()
	{
		if (OnFinishedChapter != null)
		{
			OnFinishedChapter();
		}
	}
}
