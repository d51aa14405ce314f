using UnityEngine;

// The deliverer, who drives the car and carries one pizza for each customer of the level.
public class PizzaDeliver : MonoBehaviour
{
	public RCCCarControllerV2 userCar;
	public TransformInfo drivingTransform = new TransformInfo();
	public int pizzaCount;

	public void InitPizza()
	{
		pizzaCount = CarParkGameRule.instanse.GetTotalPeople();
	}
	public void SetDrivingState(bool driving)
	{
		if (driving)
		{
			transform.SetParent(userCar.transform.FindChild("Chassis/Driver"), false);
			drivingTransform.Restore(transform);
		}
		else
		{
			transform.SetParent(null, true);
		}
	}
}
