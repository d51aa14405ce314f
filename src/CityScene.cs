using UnityEngine;

public static class CityScene
{
	// The rule plays in the day or night city scene only.
	public static void CheckCityScene()
	{
		if (!Application.loadedLevelName.StartsWith("ingame"))
		{
			Debug.Log("Not a city scene: " + Application.loadedLevelName);
		}
	}
}
