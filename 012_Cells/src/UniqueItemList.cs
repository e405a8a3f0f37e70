/*
 * Deduplicate walks the FontSpec items of workbook.GetWorksheets().bcxb() and keeps one item per
 * group that matches by tjc with an equal tjq(). It maps each item's tjo() key to the index of its
 * kept match, and the first index recorded for a key is never replaced. Every item is compared
 * with all kept items, so the work grows with the square of the count.
 */
using System;
using System.Collections;
#pragma warning disable CS0626

internal sealed class UniqueItemList
{
	internal System.Collections.ArrayList items;

	internal Hashtable indexByKey;

	internal UniqueItemList()
	{
		items = new System.Collections.ArrayList();
		indexByKey = new Hashtable();
	}

	internal static UniqueItemList Deduplicate(Workbook workbook)
	{
		UniqueItemList list = new UniqueItemList();
		foreach (FontSpec item in workbook.GetWorksheets().bcxb())
		{
			FontSpec font = item;
			bool found = false;
			for (int index = 0; index < list.items.Count; index++)
			{
				FontSpec existing = (FontSpec)list.items[index];
				if (font.tjc(existing) && font.tjq() == existing.tjq())
				{
					found = true;
					if (!list.indexByKey.Contains((object)font.tjo()))
					{
						// A duplicate item's key is mapped to the index of the earlier kept item
						// it matched.
						list.indexByKey.Add((object)font.tjo(), (object)index);
					}
					break;
				}
			}
			if (!found)
			{
				int added = list.items.Add(font);
				if (!list.indexByKey.Contains((object)font.tjo()))
				{
					list.indexByKey.Add((object)font.tjo(), (object)added);
				}
			}
		}
		return list;
	}
}
