/*
 * Holds the car that a ride or unride notification refers to.
 */
using UnityEngine;

public class RideTriger : MonoBehaviour
{
	public RCCCarControllerV2 car;
}
