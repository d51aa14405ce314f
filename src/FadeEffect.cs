using DG.Tweening;

// The screen fades out after the delay and back in once the duration has passed, when the callback runs.
public static class FadeEffect
{
	public static void DoFade(float duration, TweenCallback callback, string text, float delay)
	{
		DOVirtual.DelayedCall(delay, delegate
		{
			UITween.ShowTween("Fade");
		});
		DOVirtual.DelayedCall(delay + duration, delegate
		{
			UITween.HideTween("Fade");
			callback?.Invoke();
		});
	}
}
