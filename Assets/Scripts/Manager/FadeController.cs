/*
 * Fades a full-screen sprite's alpha with coroutines timed by RealTimeManager.DeltaTime. FadeOut
 * raises the alpha and turns on fadeCollider to block input. FadeIn lowers the alpha and turns the
 * collider off at the end, so input stays blocked from a fade-out until the next fade-in finishes.
 * Only one fade runs at a time: a call made during a fade runs its callback at once and changes
 * nothing. start and end are fractions of fadeTime, so a fade can cover only part of the range.
 */
using System.Collections.Generic;

using UnityEngine;

public class FadeController : MonoBehaviour
{
	public const float DefaultFadeTime = 0.125f;
	
	public const float DefaultDepth = 50f;
	
	public GameObject SpriteObject;
	
	public Camera FadeCamera;
	
	tk2dSpriteColor color;
	
	public BoxCollider fadeCollider;
	
	bool isFading;
	
	bool isFadeOut;

	//フェード中かどうかを返す
	public bool IsFading
	{
		get { return isFading; }
	}
	
	//フェードアウトかどうかを返す
	public bool IsFadeOut
	{
		get { return isFadeOut; }
	}

	void Awake()
	{
		color = SpriteObject.GetComponent<tk2dSpriteColor>();
		isFading = false;
		isFadeOut = false;
	}
	
	public void SetFadeDepth(float depth)
	{
		FadeCamera.depth = depth;
	}

	public void ResetFadeDepth()
	{
		FadeCamera.depth = DefaultDepth;
	}

	public void FadeOut(Color fadeColor, float fadeTime, System.Action onFinishedEvent)
	{
		FadeOut(fadeColor, fadeTime, 0f, 1f, onFinishedEvent);
	}

	public void FadeOut(Color fadeColor, float fadeTime, float start, float end, System.Action onFinishedEvent)
	{
		if(isFading)
		{
			if(onFinishedEvent != null)
			{
				onFinishedEvent();
			}
			//二重呼び出しの場合は修正行わず
			return;
		}

		fadeCollider.enabled = true;
		
		isFading = true;
		isFadeOut = true;
		
		color.color = fadeColor;
		color.color.a = start;
		StartCoroutine(FadeOutTask(fadeTime, start, end, onFinishedEvent));
	}

	System.Collections.IEnumerator FadeOutTask(float fadeTime, float start, float end, System.Action onFinishedEvent)
	{
		// Example: fadeTime 0.3, start 0.5 and end 1 run elapsed from 0.15 to 0.3, so alpha climbs
		// from 0.5 to 1.
		float elapsedTime = fadeTime * start;
		float animationTime = fadeTime * end;
		while(elapsedTime < animationTime)
		{
			elapsedTime += RealTimeManager.DeltaTime;
			float rate = elapsedTime / fadeTime;
			color.color.a = rate;
			yield return 0;
		}
		// The last step can overshoot, so alpha is set to exactly end here.
		color.color.a = end;

		// Waits one frame at the final alpha before reporting that the fade is done.
		yield return 0;

		isFading = false;
		if(onFinishedEvent != null)
		{
			onFinishedEvent();
		}
		onFinishedEvent = null;
	}

	public void FadeIn(Color fadeColor, float fadeTime, System.Action onFinishedEvent)
	{
		FadeIn(fadeColor, fadeTime, 0f, 1f, onFinishedEvent);
	}

	public void FadeIn(Color fadeColor, float fadeTime, float start, float end, System.Action onFinishedEvent)
	{
		if(isFading)
		{
			if(onFinishedEvent != null)
			{
				onFinishedEvent();
			}
			//二重呼び出しの場合は修正行わず
			return;
		}

		isFading = true;
		
		color.color = fadeColor;
		color.color.a = start;
		StartCoroutine(FadeInTask(fadeTime, start, end, onFinishedEvent));
	}

	System.Collections.IEnumerator FadeInTask(float fadeTime, float start, float end, System.Action onFinishedEvent)
	{
		float elapsedTime = fadeTime * start;
		float animationTime = fadeTime * end;
		while(elapsedTime < animationTime)
		{
			elapsedTime += RealTimeManager.DeltaTime;
			// Alpha is 1 minus the elapsed fraction and finishes at 1 - end, so start 0 and end 1
			// fade from opaque to clear.
			float rate = 1f - elapsedTime / fadeTime;
			color.color.a = rate;
			yield return 0;
		}
		color.color.a = 1f - end;

		yield return 0;
		
		isFading = false;
		isFadeOut = false;
		
		fadeCollider.enabled = false;
		
		if(onFinishedEvent != null)
		{
			onFinishedEvent();
		}
		onFinishedEvent = null;
	}
}
