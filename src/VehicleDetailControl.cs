using UnityEngine;

// The car's inside details, shown in the first-person view only.
public class VehicleDetailControl : MonoBehaviour
{
	public GameObject details;

	public void ToggleFirstCameraView(bool firstPerson)
	{
		details.SetActive(firstPerson);
	}
}
