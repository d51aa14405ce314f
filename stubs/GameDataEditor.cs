// Stand-in for the Game Data Editor runtime (GameDataEditor): it loads the game's data file from the
// Resources folder and serves its items by key, as objects of the game's data classes, and its keys by schema.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using GameDataEditor;

namespace GameDataEditor
{
	public class IGDEData
	{
		public string Key;
	}

	public static class GDEDataManager
	{
		public static Dictionary<string, object> DataDictionary;
		internal static Dictionary<string, IGDEData> items;

		public static bool Init(string dataFilePath)
		{
			DataDictionary = new Dictionary<string, object>();
			items = new Dictionary<string, IGDEData>();
			foreach (JsonProperty item in JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", dataFilePath + ".json"))).RootElement.EnumerateObject())
			{
				DataDictionary[item.Name] = item.Value;
			}
			return true;
		}
		public static bool GetAllDataKeysBySchema(string schema, out List<string> keys)
		{
			keys = new List<string>();
			foreach (KeyValuePair<string, object> item in DataDictionary)
			{
				if (((JsonElement)item.Value).GetProperty("_gdeSchema").GetString() == schema)
				{
					keys.Add(item.Key);
				}
			}
			return keys.Count > 0;
		}
	}
}

public static class GDEDataDictionaryExtensions
{
	// The item of a key is read once; later calls return the same object, with what the game set on it.
	public static bool TryGetCustom<T>(this Dictionary<string, object> dictionary, string key, out T value) where T : IGDEData
	{
		if (!GDEDataManager.items.ContainsKey(key) && dictionary.TryGetValue(key, out object data))
		{
			GDEDataManager.items[key] = ((JsonElement)data).Deserialize<T>(new JsonSerializerOptions { IncludeFields = true });
			GDEDataManager.items[key].Key = key;
		}
		GDEDataManager.items.TryGetValue(key, out IGDEData item);
		value = item as T;
		return value != null;
	}
}
