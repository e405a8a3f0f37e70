/*
 * Keeps a palette in one byte buffer, Payload, and exposes its ten-byte entries as ParameterBlock2
 * objects that track changes. The default constructor builds a 632-byte layout: a big-endian
 * version, default entries, then a named section of encoded text, two shorts and more default
 * entries. GetOrCreateObject wraps an entry once per index, and the wrapper's change event copies
 * its bytes back into the same slot.
 */
using System.Collections.Generic;

[ConfigurationAttribute(FormatKind.Binary)]
[LabelAttribute]
internal sealed class ColorPaletteRecord : BinaryRecordBase
{
	[SerializedAttribute]
	private Dictionary<int, ParameterBlock2> entriesByIndex = new Dictionary<int, ParameterBlock2>();

	[SerializedAttribute]
	private Dictionary<ParameterBlock2, int> indicesByEntry = new Dictionary<ParameterBlock2, int>();

	public ColorPaletteRecord(byte[] data)
	{
		Payload = data;
	}

	[DefaultConstructorAttribute]
	public ColorPaletteRecord()
	{
		// The 2-byte version plus 29 entries end at offset 292, where the named section starts;
		// that section needs 4 + 330 bytes after its text, so the text fits only if it encodes to
		// 6 bytes or fewer.
		Payload = new byte[632];
		InitializeEntries();
		InitializeNamedSection();
	}

	public short GetVersion2()
	{
		return BigEndianConverter.ReadBigEndianInt16(Payload, 0);
	}

	private void SetVersion2(short version)
	{
		BigEndianConverter.GetBytesBigEndianInt16(version).CopyTo(Payload, 0);
	}

	public override int GetVersion()
	{
		return 1818588780;
	}

	public override int GetFlags()
	{
		int num = 0;
		if (Payload != null)
		{
			num += Payload.Length;
		}
		return Alignment.AlignUp(num);
	}

	public override int GetReserved()
	{
		return 4;
	}

	public ParameterBlock2 GetOrCreateObject(int index)
	{
		if (entriesByIndex.ContainsKey(index) && entriesByIndex[index] != null)
		{
			return entriesByIndex[index];
		}
		// Entry n occupies offsets 2 + n*10 through 11 + n*10, so index 3 covers bytes 32 to 41.
		ParameterBlock2 entry = new ParameterBlock2(ReadEntry(index));
		entry.AddChangedHandler(OnEntryChanged);
		entriesByIndex.Add(index, entry);
		indicesByEntry.Add(entry, index);
		return entry;
	}

	private void InitializeEntries()
	{
		SetVersion2(2);
		FillEntries(2, 29);
	}

	private void InitializeNamedSection()
	{
		int num = 292;
		byte[] array = EncodingHelper.GetEncodingByName(StringTable.GetString(1522907358)).GetBytes(StringTable.GetString(1522722262));
		byte[] array2 = BigEndianConverter.GetBytesBigEndianInt16(3);
		byte[] array3 = BigEndianConverter.GetBytesBigEndianInt16(62);
		System.Array.Copy(array, 0, Payload, num, array.Length);
		System.Array.Copy(array2, 0, Payload, num + array.Length, array2.Length);
		System.Array.Copy(array3, 0, Payload, num + array.Length + array2.Length, array3.Length);
		int num2 = num + array.Length + array2.Length + array3.Length;
		FillEntries(num2, 33);
	}

	private void FillEntries(int offset, int count)
	{
		byte[] array = new byte[10] { 0, 0, 0, byte.MaxValue, 0, 0, 0, byte.MaxValue, 0, 100 };
		for (int i = 0; i < count; i++)
		{
			System.Array.Copy(array, 0, Payload, offset + i * 10, array.Length);
		}
	}

	private byte[] ReadEntry(int index)
	{
		byte[] array = new byte[10];
		System.Array.Copy(Payload, 2 + index * 10, array, 0, 10);
		return array;
	}

	private void WriteEntry(byte[] data, int index)
	{
		System.Array.Copy(data, 0, Payload, 2 + index * 10, 10);
	}

	private void OnEntryChanged(object sender, System.EventArgs e)
	{
		ParameterBlock2 entry = (ParameterBlock2)sender;
		// The reverse map gives the slot of the entry that raised the event.
		int index = indicesByEntry[entry];
		byte[] array = entry.GetBytes();
		WriteEntry(array, index);
	}
}
