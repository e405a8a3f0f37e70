/// <summary>
/// Reads a run of 16-bit offsets for indexes starting at firstIndex, and looks up an index's
/// offset, returning zero outside that run.
/// </summary>
internal sealed class IndexedShortTable: NameRecord2
{
	internal override void Accept(BinaryStreamReader reader)
	{
		// Two leading 32-bit fields are read and discarded.
		reader.ReadUInt32();
		reader.ReadUInt32();
		firstIndex = reader.ReadUInt32();
		count = reader.ReadUInt32();
		System.Collections.Generic.List<ushort> readValues = new System.Collections.Generic.List<ushort>();
		for (uint i = 0; i < count; i++)
		{
			readValues.Add(reader.ReadUInt16());
		}

		values = readValues.ToArray();

		base.Accept(reader);
	}

	public override uint ComputeOffset(uint index)
	{
		if (index < firstIndex)
		{
			return 0;
		}

		// Example: firstIndex 10 and count 3 map index 12 to values[2] and index 13 to 0; the
		// unsigned subtraction cannot wrap because index >= firstIndex here.
		if (index - firstIndex >= count || index - firstIndex >= (uint)values.Length)
		{
			return 0;
		}

		return values[index - firstIndex];
	}

	private ushort[] values;
	private uint firstIndex;
	private uint count;
}
