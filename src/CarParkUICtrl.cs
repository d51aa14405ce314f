/*
 * Shows and hides named panels by adding them to or removing them from UITween's shown set, and
 * fills the level, delivery and win texts.
 */
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;

// The level's screen: its panels are named UI elements, its texts are filled by the rule.
public class CarParkUICtrl : MonoBehaviour
{
	public PizzaBox pizzaBox;
	public Text currenMusicStateText;
	public Text levelText;
	public Text goodText;
	public Text[] winInfoTexts;

	public void InitLevelInfo(GDELevelDataData level)
	{
		levelText.text = level.Key;
	}
	public void OpenFail()
	{
		UITween.ShowTween("FailPanel");
	}
	public void OpenWin()
	{
		UITween.ShowTween("WinPanel");
	}
	public void OpenPause()
	{
		UITween.ShowTween("PausePanel");
	}
	public void ClosePause()
	{
		UITween.HideTween("PausePanel");
	}
	public void ToggleSkipButton(bool show)
	{
		if (show)
		{
			UITween.ShowTween("SkipButton");
		}
		else
		{
			UITween.HideTween("SkipButton");
		}
	}
	public void ShowHappyFace()
	{
		// Hiding the other face first keeps only one face shown.
		UITween.HideTween("AngryFace");
		UITween.ShowTween("HappyFace");
	}
	public void ShowAngryFace()
	{
		UITween.HideTween("HappyFace");
		UITween.ShowTween("AngryFace");
	}
	public void SetWinInfo(string stars, string starMoney, int starFee, string totalFee, string multiple, int gain)
	{
		// The six values go to winInfoTexts in this order, so that array needs at least six
		// entries.
		string[] info = { stars, starMoney, starFee.ToString(), totalFee, multiple, gain.ToString() };
		for (int i = 0; i < info.Length; i++)
		{
			winInfoTexts[i].text = info[i];
		}
	}
	public void SetGoodInfo(int current, int total)
	{
		// SetGoodInfo(2, 5) shows 2/5.
		goodText.text = current + "/" + total;
	}
}
