/*
 * Keeps a byte record made of a two-byte big-endian entry count followed by 10-byte entries, and
 * hands out one cached ViewportBlock per index. Each block is hooked to OnEntryChanged, which
 * copies its bytes back into the same slot, so edits made through a block reach the stored data.
 */
using System;
using System.Collections.Generic;

[StringValue]
internal sealed class EntryTable8 : BinaryBlockRecord
{
	/// <summary>
	/// The two maps mirror each other so the change handler can find a block's slot from the block
	/// alone.
	/// </summary>
	private Dictionary<int, ViewportBlock> entries = new Dictionary<int, ViewportBlock>();

	private Dictionary<ViewportBlock, int> entryIndices = new Dictionary<ViewportBlock, int>();

	public EntryTable8(byte[] data)
	{
		SetData(data);
	}

	public EntryTable8()
	{
		SetData(new byte[632]);
		// Order matters: the 29 default entries fill bytes 2 to 291 (2 + 29 × 10 = 292), and the
		// secondary region is written from 292 onward.
		InitializeDefaultEntries();
		InitializeSecondaryEntries();
	}

	public short ReadEntryCount()
	{
		return BigEndianConverter.ReadInt16BigEndian(GetData(), 0);
	}

	private void WriteEntryCount(short value)
	{
		byte[] bytes = BigEndianConverter.Int16ToBigEndianBytes(value);
		bytes.CopyTo(GetData(), 0);
	}

	public override int GetSize()
	{
		return 1818588780;
	}

	public override int GetCrc()
	{
		int num = 0;
		if (GetData() != null)
		{
			num += GetData().Length;
		}
		// The data length, or 0 when there is no data, is passed through
		// StreamPaddingHelper.Align.
		num = StreamPaddingHelper.Align(num);
		return num;
	}

	public override int GetFlags()
	{
		return 4;
	}

	public ViewportBlock GetEntry(int index)
	{
		if (entries.ContainsKey(index) && entries[index] != null)
		{
			return entries[index];
		}
		// On first request the slot is read from offset 2 + index × 10, so index 3 covers bytes 32
		// to 41; later calls return the cached block.
		ViewportBlock entry = new ViewportBlock(ReadEntryBytes(index));
		entry.AddChangedHandler((EventHandler)OnEntryChanged);
		entries.Add(index, entry);
		entryIndices.Add(entry, index);
		return entry;
	}

	private void InitializeDefaultEntries()
	{
		WriteEntryCount(2);
		FillEntries(2, 29);
	}

	private void InitializeSecondaryEntries()
	{
		int num = 292;
		byte[] bytes = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923424073)).GetBytes(ResourceStrings2.GetString(-923793071));
		byte[] bytes2 = BigEndianConverter.Int16ToBigEndianBytes(3);
		byte[] bytes3 = BigEndianConverter.Int16ToBigEndianBytes(62);
		Array.Copy(bytes, 0, GetData(), num, bytes.Length);
		Array.Copy(bytes2, 0, GetData(), num + bytes.Length, bytes2.Length);
		Array.Copy(bytes3, 0, GetData(), num + bytes.Length + bytes2.Length, bytes3.Length);
		int num2 = num + bytes.Length + bytes2.Length + bytes3.Length;
		FillEntries(num2, 33);
	}

	private void FillEntries(int offset, int count)
	{
		byte[] array = new byte[10] { 0, 0, 0, byte.MaxValue, 0, 0, 0, byte.MaxValue, 0, 100 };
		for (int i = 0; i < count; i++)
		{
			Array.Copy(array, 0, GetData(), offset + i * 10, array.Length);
		}
	}

	private byte[] ReadEntryBytes(int index)
	{
		// A fresh copy is returned, so the record changes only when OnEntryChanged writes bytes
		// back.
		byte[] array = new byte[10];
		Array.Copy(GetData(), 2 + index * 10, array, 0, 10);
		return array;
	}

	private void WriteEntryBytes(byte[] data, int index)
	{
		Array.Copy(data, 0, GetData(), 2 + index * 10, 10);
	}

	private void OnEntryChanged(object sender, EventArgs e)
	{
		ViewportBlock entry = (ViewportBlock)sender;
		int index = entryIndices[entry];
		byte[] array = entry.GetData();
		WriteEntryBytes(array, index);
	}
}
