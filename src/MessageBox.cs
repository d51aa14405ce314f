/*
 * Writes a tip and its button label to the log.
 */
using UnityEngine;

public static class MessageBox
{
	public static void ShowTip(string text, string button)
	{
		Debug.Log("Message: " + text + " [" + button + "]");
	}
}
