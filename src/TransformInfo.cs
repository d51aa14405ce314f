/*
 * Saves a transform's position, local or world as chosen, and its world rotation. Restore writes
 * them back in the same space, as PizzaDeliver does after seating the deliverer.
 */
using UnityEngine;

[System.Serializable]
public class TransformInfo
{
	public Vector3 position;
	public Quaternion rotation;
	public bool isLocal;

	public void SaveInfo(Transform target, bool local)
	{
		isLocal = local;
		position = local ? target.localPosition : target.position;
		rotation = target.rotation;
	}
	public void Restore(Transform target)
	{
		if (isLocal)
		{
			target.localPosition = position;
		}
		else
		{
			target.position = position;
		}
		target.rotation = rotation;
	}
}
