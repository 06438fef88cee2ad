     /*
      * Holds a process-wide store of arbitrary objects keyed by string in one static dictionary,
      * shared by every caller until Clear empties it.
      */
     using System.Collections.Generic;

namespace Altevel
{
	public static class LevelDataTransferer
	{
		private static readonly Dictionary<string, object> vault = new Dictionary<string, object>();

		public static object GetValueByKey(string key)
		{
			// A missing key returns null, the same result as a key stored with null.
			return vault.ContainsKey(key) ? vault[key] : null;
		}

		public static void Add(string key, object value)
		{
			// Adding an existing key replaces its value instead of throwing.
			if (vault.ContainsKey(key))
			{
				vault.Remove(key);
				vault.Add(key, value);
			}
			else
				vault.Add(key, value);
		}

		public static void Remove(string key)
		{
			if (vault.ContainsKey(key))
				vault.Remove(key);
		}

		public static void Clear()
		{
			vault.Clear();
		}
	}
}
