/*
 * Maps tag indexes back to PrintCommand values, using a table built once from every member of the
 * enum.
 */
using System;
using System.Collections.Generic;

internal sealed class FontSymbolMap
	{
		internal static IDictionary<int, int> map;
		static FontSymbolMap()
		{
			Dictionary<int, int> dictionary = new Dictionary<int, int>();
			PrintCommand[] array = (PrintCommand[])Enum.GetValues(typeof(PrintCommand));
			foreach (int command in array)
			{
				// Dictionary.Add throws on a repeated key, so tag indexes must be unique per
				// command.
				dictionary.Add(TagLookup2.GetTagIndex((PrintCommand)command), command);
			}
			map = dictionary;
		}
		public static PrintCommand Find(int tagIndex)
		{
			if (!map.ContainsKey(tagIndex))
			{
				// An unknown index yields -1 instead of throwing.
				return (PrintCommand)(-1);
			}
			return (PrintCommand)map[tagIndex];
		}
		public static IDictionary<int, int> GetMap()
		{
			return map;
		}
	}
