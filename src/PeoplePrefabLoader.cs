/*
 * The customer prefabs from which pickup areas pick one at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class PeoplePrefabLoader : MonoBehaviour
{
	public List<DancePeople> peoplePrefabs = new List<DancePeople>();
}
