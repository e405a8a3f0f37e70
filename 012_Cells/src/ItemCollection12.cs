/*
 * Holds an array of Converter2 items and reads or writes it as a length-prefixed stream. WriteTo
 * serializes every item, sums each encoded length plus 3, writes that total and then each
 * encoding. Read takes a length, returns the shared Empty instance for zero, and otherwise parses
 * ASN.1 objects from that many bytes until none remain.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class ItemCollection12
{
	public static readonly ItemCollection12 Empty = new ItemCollection12(new Converter2[0]);

	protected readonly Converter2[] items;

	public ItemCollection12(Converter2[] source)
	{
		if (source == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188382128));
		}
		items = source;
	}

	public Converter2[] GetItems()
	{
		// Returns a copy, so changes to the returned array do not reach the held one.
		return CloneItems();
	}

	public Converter2 GetItem(int index)
	{
		return items[index];
	}

	public int Count()
	{
		return items.Length;
	}

	public bool IsEmpty()
	{
		return items.Length == 0;
	}

	public void WriteTo(Stream output)
	{
		IList list = StreamUtil.CreateListWithCapacity(items.Length);
		int num = 0;
		Converter2[] array = items;
		foreach (Converter2 item in array)
		{
			byte[] encoded = item.SerializeAs(StringPool.Lookup(-188219456));
			list.Add(encoded);
			// Each encoding adds 3 bytes to the total, so two 10-byte items give 26.
			num = checked(num + (encoded.Length + 3));
		}
		StreamIO.azeb(num);
		StreamIO.azea(num, output);
		foreach (byte[] entry in list)
		{
			StreamIO.azeb(entry, output);
		}
	}

	public static ItemCollection12 Read(Stream input)
	{
		checked
		{
			int num = StreamIO.azeb(input);
			if (num == 0)
			{
				return Empty;
			}
			MemoryStream memoryStream = new MemoryStream(StreamIO.azec(num, input), writable: false);
			IList list = StreamUtil.CreateArrayList();
			while (memoryStream.Position < memoryStream.Length)
			{
				Asn1Object asn1Object = StreamIO.azed(StreamIO.azeh(memoryStream));
				list.Add(Converter2.bfnw(asn1Object));
			}
			Converter2[] array = new Converter2[list.Count];
			int i;
			for (i = 0; i < list.Count; i++)
			{
				array[i] = (Converter2)list[i];
			}
			return new ItemCollection12(array);
		}
	}

	protected Converter2[] CloneItems()
	{
		return (Converter2[])items.Clone();
	}
}
