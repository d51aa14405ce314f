/*
 * A behaviour with no members, which the host adds to each car.
 */
using UnityEngine;

public class ArrowPositionList : MonoBehaviour
{
}
