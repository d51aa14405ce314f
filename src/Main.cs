/*
 * Creates one shared instance on first use and loads the data file at that moment. It reads typed
 * items from GDEDataManager by key or by schema.
 */
using System.Collections.Generic;
using GameDataEditor;

// The game's data: the user, the levels, the cars and the barrier types of Resources/gde_data.json.
public class Main
{
	static Main instance;

	public static Main Sington()
	{
		if (instance == null)
		{
			instance = new Main();
			GDEDataManager.Init("gde_data");
		}
		return instance;
	}
	public GDEUserDataData GetUserData()
	{
		return Get<GDEUserDataData>("UserData");
	}
	public GDELevelDataData GetNowLevelData(int level)
	{
		// Numbers map to the keys Level1, Level2 and so on. A missing level gives null, which ends
		// Scene.Build's loop over levels.
		return Get<GDELevelDataData>("Level" + level);
	}
	public List<T> GetAllItems<T>(string schema) where T : IGDEData
	{
		List<T> items = new List<T>();
		foreach (string key in GetKeysBySchema(schema))
		{
			// A key whose item is not of type T adds null to the list.
			items.Add(Get<T>(key));
		}
		return items;
	}
	public List<string> GetKeysBySchema(string schema)
	{
		GDEDataManager.GetAllDataKeysBySchema(schema, out List<string> keys);
		return keys;
	}
	static T Get<T>(string key) where T : IGDEData
	{
		GDEDataManager.DataDictionary.TryGetCustom(key, out T data);
		return data;
	}
}
