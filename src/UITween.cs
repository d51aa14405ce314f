using System.Collections.Generic;

// The named UI elements, shown at once (SetTween) or through their tween.
public static class UITween
{
	public static HashSet<string> shown = new HashSet<string>();

	public static void SetTweenShow(string name)
	{
		shown.Add(name);
	}
	public static void ShowTween(string name)
	{
		shown.Add(name);
	}
	public static void HideTween(string name)
	{
		shown.Remove(name);
	}
	public static void SetTweenHide(string name)
	{
		shown.Remove(name);
	}
}
