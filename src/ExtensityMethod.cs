using System.Collections.Generic;
using UnityEngine;

namespace ExtensityMethodLibrary
{
	public static class ExtensityMethod
	{
		// Drops the items that have been destroyed.
		public static void ClearNullItem<T>(ref List<T> list) where T : Object
		{
			list.RemoveAll(item => item == null);
		}
	}
}
