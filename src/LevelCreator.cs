/*
 * A level prefab with its map, start and final points and pickup areas. InstantiateLevel copies
 * the map into currentLevelMap, and HideAllArea deactivates every area.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelCreator : MonoBehaviour
{
	public LevelMap levelMap;
	public LevelMap currentLevelMap;
	public List<BusParkMission> motorGetOnAreaList = new List<BusParkMission>();
	public Transform startPoint;
	public Transform finalPoint;

	public void InstantiateLevel()
	{
		currentLevelMap = Instantiate(levelMap);
	}
	public void HideAllArea()
	{
		foreach (BusParkMission area in motorGetOnAreaList)
		{
			area.gameObject.SetActive(false);
		}
	}
}
