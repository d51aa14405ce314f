using UnityEngine;
using UnityEngine.UI;

// The order of the customer at the stop.
public class PizzaBox : MonoBehaviour
{
	public CarParkGameRule gameRule;
	public Text orderText;

	public void Init()
	{
		UITween.SetTweenHide("PizzaBox");
		orderText.text = string.Empty;
	}
	public void ShowPizzaBox(DancePeople people)
	{
		orderText.text = "Pizza " + people.pizzaType;
		UITween.ShowTween("PizzaBox");
	}
}
