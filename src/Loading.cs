using UnityEngine;
using DG.Tweening;

public static class Loading
{
	public static float loadingDuration = 1f;

	// The loading scene shows, then leads to the scene asked for.
	public static void LoadScene(string scene, string loadingScene)
	{
		Application.LoadLevel(loadingScene);
		DOVirtual.DelayedCall(loadingDuration, delegate
		{
			Application.LoadLevel(scene);
		});
	}
}
