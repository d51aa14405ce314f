/*
 * A customer with a pizza type and a boarding flag. An empty sound name plays nothing.
 */
using UnityEngine;

// A customer, who orders a pizza.
public class DancePeople : MonoBehaviour
{
	public int pizzaType;
	public Collider soundTrigger;
	public string hurryUpSound = string.Empty;
	public bool isGetOn;

	public void PlaySound(string soundName)
	{
		if (soundName.Length > 0)
		{
			MasterAudio.PlaySound(soundName);
		}
	}
	public bool HasGetOn()
	{
		return isGetOn;
	}
}
