/*
 * Keeps a list of observers for each notification name. A post wraps the sender, name and data in
 * one Notification and sends it by SendMessage to each observer's GameObject, whose components get
 * the method of that name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Posts a named notification, with its data, to each live observer of that name through SendMessage.
public class NotificationCenter
{
	public static NotificationCenter DefaultCenter = new NotificationCenter();
	Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public class Notification
	{
		public Component sender;
		public string name;
		public Hashtable data;
	}

	public void AddObserver(Component observer, string name)
	{
		if (!observers.ContainsKey(name))
		{
			observers[name] = new List<Component>();
		}
		// An observer added twice receives each post twice.
		observers[name].Add(observer);
	}
	public void PostNotification(Component aSender, string aName, Hashtable aData = null)
	{
		if (!observers.ContainsKey(aName))
		{
			return;
		}
		Notification note = new Notification { sender = aSender, name = aName, data = aData };
		// Destroyed observers equal null under Unity's operator, so they are dropped. The array
		// copy lets receivers add observers during the loop.
		observers[aName].RemoveAll(observer => observer == null);
		foreach (Component observer in observers[aName].ToArray())
		{
			observer.gameObject.SendMessage(aName, note);
		}
	}
}
