/*
 * Writes a kind-182 record with six bytes per stored item: the item's index, its Info.Id, and a
 * running number starting at store.FirstIndex, two bytes each.
 */
using System;

internal sealed class RecordTableWriter : PayloadRecord
{
	internal RecordTableWriter()
	{
		SetKind(182);
	}

	internal void WriteEntries(CacheItemStore store)
	{
		SetSize((short)(6 * store.GetCount()));
		payload = new byte[(int)GetSize()];
		int offset = 0;
		int index = store.FirstIndex;
		foreach (ColumnInfo5 item in store.Items)
		{
			Array.Copy(BitConverter.GetBytes((short)item.GetIndex()), 0, payload, offset, 2);
			Array.Copy(BitConverter.GetBytes(item.Info.Id), 0, payload, offset + 2, 2);
			Array.Copy(BitConverter.GetBytes(index++), 0, payload, offset + 4, 2);
			offset += 6;
		}
	}
}
