/*
 * A behaviour that holds one transform, playerTarget, and nothing else.
 */
using UnityEngine;

public class TrafficCtrlCenter : MonoBehaviour
{
	public Transform playerTarget;
}
