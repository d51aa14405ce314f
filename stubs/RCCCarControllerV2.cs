// Stand-in for RCCCarControllerV2, the car physics asset's controller: the player's control and motor
// input, and the speed in km/h that the car's Rigidbody velocity gives.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
	public bool canControl = true;
	public float maxspeed = 120f;
	public float GetMotorInput;

	public Rigidbody Rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
	public float speed { get { return Rigidbody.velocity.magnitude * 3.6f; } }
}
