/*
 * Holds elements of type T that are loaded from positions stored as 16-bit offsets relative to the
 * record position egco.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class ItemCollection5<T> : DwfRecordBase where T : ElementBase, new()
{
	private readonly List<T> items = new List<T>();

	internal ItemCollection5(long offset)
		: base(offset)
	{
	}

	public int GetCount()
	{
		return items.Count;
	}

	public T this[int index] => items[index];

	public T[] ToArray()
	{
		return items.ToArray();
	}

	/// <summary>
	/// For example, egco 1000 with offsets [4, 20] loads items from 1004 and 1020. Items are
	/// appended, so a second call adds duplicates.
	/// </summary>
	internal override void ReadBody(BinaryStreamReader3 reader)
	{
		reader.SetPosition(egco);
		List<ushort> list = DwfRecordBase.ReadShortList(reader);
		for (int i = 0; i < list.Count; i++)
		{
			T val = new T();
			val.Load(egco + list[i], reader);
			items.Add(val);
		}
	}
}
