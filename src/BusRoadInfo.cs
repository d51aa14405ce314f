using System.Collections.Generic;
using UnityEngine;

// The player's car: its deliverer, the customers aboard and the pickup area it is parked in.
public class BusRoadInfo : MonoBehaviour
{
	public PizzaDeliver deliver;
	public List<DancePeople> currentGetInList = new List<DancePeople>();
	public BusParkMission currentParkMission;
	public BusParkMission currentFianlParkMission;

	public void AdjustDeliverAndCustomerPositon()
	{
		deliver.transform.position = currentParkMission.transform.position;
		foreach (DancePeople people in currentGetInList)
		{
			people.transform.SetParent(transform, false);
		}
	}
	public void PlayThankYouSound()
	{
		MasterAudio.PlaySound("ThankYou");
	}
}
