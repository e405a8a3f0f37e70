/*
 * Holds items parsed from one block. ReadItems creates one new TItem per ushort entry from
 * BlockBase.d and appends them in entry order. ReadTable builds one list per entry and gives each
 * the shared offset and that entry.
 */
using System.Collections.Generic;

internal sealed class RecordList2<TItem> : BlockBase where TItem : ListItem, new()
{
	private List<TItem> items = new List<TItem>();

	internal RecordList2(long offset, long length)
		: base(offset, length)
	{
	}

	public int GetCount()
	{
		return items.Count;
	}

	[System.Runtime.CompilerServices.IndexerName("d")]
	public TItem this[int index]
	{
		get
		{
			return items[index];
		}
	}

	public TItem[] ToArray()
	{
		return items.ToArray();
	}

	internal override void ReadItems(RecordWriter6 reader)
	{
		reader.d(civ);
		List<ushort> offsets = BlockBase.d(reader);
		for (int i = 0; i < offsets.Count; i++)
		{
			TItem item = new TItem();
			item.d(civ, offsets[i], reader);
			items.Add(item);
		}
	}

	internal static List<RecordList2<RuleTableType>> ReadTable<RuleTableType>(long offset, RecordWriter6 reader, bool allowEmpty) where RuleTableType : ListItem, new()
	{
		List<RecordList2<RuleTableType>> tables = new List<RecordList2<RuleTableType>>();
		List<ushort> offsets = BlockBase.d(reader);
		for (int i = 0; i < offsets.Count; i++)
		{
			ushort entry = offsets[i];
			if (allowEmpty)
			{
				// A zero entry becomes a null placeholder so that table indices match entry
				// positions. For entries 4, 0, 9 the result is table, null, table; without
				// allowEmpty all three become tables.
				if (entry == 0)
				{
					tables.Add(null);
				}
				else
				{
					tables.Add(BlockBase.d<RecordList2<RuleTableType>>(new RecordList2<RuleTableType>(offset, entry), reader));
				}
			}
			else
			{
				tables.Add(BlockBase.d<RecordList2<RuleTableType>>(new RecordList2<RuleTableType>(offset, entry), reader));
			}
		}
		return tables;
	}
}
