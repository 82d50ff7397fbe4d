/*
 * Scene-wide entry point for fades. Each method forwards to the single FadeController, and the
 * short overloads cover the full 0 to 1 range. The depth methods write the fade camera directly,
 * and IsFading and IsFadeOut report the controller's flags.
 */
using UnityEngine;

public class FadeManager : AbstractManager<FadeManager>
{
	public const float DefaultFadeTime = 0.3f;
	
	[SerializeField] FadeController fadeController;
	
	public void FadeIn(Color fadeColor, float fadeTime, System.Action onFinishedEvent)
	{
		FadeIn(fadeColor, fadeTime, 0f, 1f, onFinishedEvent);
	}

	public void FadeIn(Color fadeColor, float fadeTime, float start, float end, System.Action onFinishedEvent)
	{
		this.fadeController.FadeIn(fadeColor, fadeTime, start, end, onFinishedEvent);
	}

	public void FadeOut(Color fadeColor, float fadeTime, System.Action onFinishedEvent)
	{
		FadeOut(fadeColor, fadeTime, 0f, 1f, onFinishedEvent);
	}

	public void FadeOut(Color fadeColor, float fadeTime, float start, float end, System.Action onFinishedEvent)
	{
		this.fadeController.FadeOut(fadeColor, fadeTime, start, end, onFinishedEvent);
	}
	
	public void SetFadeDepth(float depth)
	{
		fadeController.FadeCamera.depth = depth;
	}
	
	public void ResetFadeDepth()
	{
		fadeController.FadeCamera.depth = FadeController.DefaultDepth;
	}
	
	public bool IsFading()
	{
		return fadeController.IsFading;
	}

	public bool IsFadeOut()
	{
		return fadeController.IsFadeOut;
	}
}
