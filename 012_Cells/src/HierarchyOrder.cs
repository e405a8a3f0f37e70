/*
 * Sorts a workbook's name entries by a text key, re-adds them to the collection in that order, and
 * returns a Hashtable mapping each moved entry's old index to its new one; entries whose position
 * is unchanged are left out of the map.
 */
using System.Collections;

internal sealed class HierarchyOrder
{
	internal static Hashtable SortedIndexMap(Workbook3 workbook)
	{
		SortedList sorted = new SortedList();
		EntryCollection13 names = workbook.bcvx();
		for (int i = 0; i < names.Count; i++)
		{
			NameEntry entry = names[i];
			string key;
			if (entry.bjep() == 0)
			{
				key = entry.bjed() + StringPool.Lookup(-187793979);
			}
			else
			{
				string sheetName = workbook[entry.bjep() - 1].opo().ToUpper();
				key = entry.bjed() + StringPool.Lookup(-187751250) + sheetName;
			}
			SlotState state = new SlotState(entry);
			state.Index = i;
			// Identical keys overwrite each other, so only the last entry with a given key is
			// kept.
			sorted[key] = state;
		}
		names.btyv();
		Hashtable map = new Hashtable();
		for (int newIndex = 0; newIndex < sorted.Count; newIndex++)
		{
			SlotState state = (SlotState)sorted.GetByIndex(newIndex);
			names.btys(state.Source, false);
			if (state.Index != newIndex)
			{
				map[state.Index] = newIndex;
			}
		}
		return map;
	}
}
