using UnityEngine;
using DG.Tweening;

public static class Loading
{
	// The loading scene shows, then leads to the scene asked for.
	public static void LoadScene(string scene, string loadingScene)
	{
		Application.LoadLevel(loadingScene);
		DOVirtual.DelayedCall(1f, delegate
		{
			Application.LoadLevel(scene);
		});
	}
}
