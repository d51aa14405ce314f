using System.Collections.Generic;
using UnityEngine;

// The areas of people in the street, who count as a barrier type when the car hits them.
public class BarrierNpcCenter : MonoBehaviour
{
	public Transform playerTarget;
	public List<GameObject> npcAreaList = new List<GameObject>();
	public int npcLayer;
	public float cullDistance = 20f;

	public void InitNpcAreaListBarrierTypes()
	{
		foreach (GameObject area in npcAreaList)
		{
			area.layer = npcLayer;
		}
	}
	public void CullAreaList(List<Vector3> positions)
	{
		foreach (GameObject area in npcAreaList)
		{
			foreach (Vector3 position in positions)
			{
				if (Vector3.Distance(area.transform.position, position) < cullDistance)
				{
					area.SetActive(false);
				}
			}
		}
	}
}
