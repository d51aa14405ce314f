/*
 * The level's map, holding the loader of the customer prefabs.
 */
using UnityEngine;

public class LevelMap : MonoBehaviour
{
	public PeoplePrefabLoader peoplePrefabLoader;
}
