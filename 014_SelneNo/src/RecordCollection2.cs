/*
 * Reads a list of 16-bit offsets at the record position and loads one new T for each offset,
 * keeping them in read order.
 */
using System.Collections.Generic;
using System;

internal sealed class RecordCollection2<T> : BinaryRecord where T : BuildContext, new()
{
	private List<T> items;
	internal RecordCollection2(long recordOffset) : base(recordOffset)
	{
		items = new List<T>();
	}
	public int GetCount()
	{
		return items.Count;
	}
	[global::System.Runtime.CompilerServices.IndexerName("Item")]
	public T this[int index]
	{
		get
		{
			return items[index];
		}
	}

	public T[] ToArray()
	{
		return items.ToArray();
	}

	internal override void Read(BinaryStreamReader reader)
	{
		reader.Seek(RecordOffset);
		List<ushort> offsets = ReadUShortList(reader);
		int i = 0;
		while (i < offsets.Count)
		{
			T component = new T();
			// Offsets are relative to the record: with RecordOffset 100, an offset of 8 loads a T
			// at 108.
			component.Load(RecordOffset + offsets[i], reader);
			items.Add(component);
			i++;
		}
	}
}
