/*
 * Holds a pickup area's customers and reacts when an object with BusRoadInfo enters its trigger.
 * It records itself as the car's and the rule's current mission, then posts ParkComplete. GetIn
 * marks the customers as aboard and adds them to the rule's car.
 */
using System.Collections.Generic;
using UnityEngine;

// A pickup area: its customers, and the player's car parking in it.
public class BusParkMission : MonoBehaviour
{
	public List<DancePeople> customerList = new List<DancePeople>();

	public List<DancePeople> CreatePeople(PeoplePrefabLoader loader, int count)
	{
		for (int i = 0; i < count; i++)
		{
			// Random.Range excludes its maximum, so every prefab can be picked. An empty prefab
			// list makes the index throw.
			DancePeople people = Instantiate(loader.peoplePrefabs[Random.Range(0, loader.peoplePrefabs.Count)]);
			people.transform.SetParent(transform, false);
			customerList.Add(people);
		}
		// Returns the whole list, including customers from earlier calls.
		return customerList;
	}
	// The customers get into the player's car.
	public void GetIn()
	{
		foreach (DancePeople people in customerList)
		{
			people.isGetOn = true;
			CarParkGameRule.instanse.busRoadInfo.currentGetInList.Add(people);
		}
	}
	public void SkipGetIn()
	{
		GetIn();
		NotificationCenter.DefaultCenter.PostNotification(this, "BusPeopleGoOffOver");
		NotificationCenter.DefaultCenter.PostNotification(this, "BusPeopleGoInOver");
	}
	void OnTriggerEnter(Collider other)
	{
		BusRoadInfo busRoadInfo = other.gameObject.GetComponentInChildren<BusRoadInfo>();
		if (busRoadInfo == null)
		{
			return;
		}
		busRoadInfo.currentParkMission = this;
		CarParkGameRule.instanse.currentParkingMission = this;
		NotificationCenter.DefaultCenter.PostNotification(this, "ParkComplete");
	}
}
