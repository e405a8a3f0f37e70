/*
 * Holds a 100-byte block made of a version, a flag, three level values, an alternate set of the
 * same three and six 14-byte HueRangeEntry records. The byte constructor parses big-endian data
 * and the default constructor fills stock values. ReadFields writes the block back out after a
 * signature, in the parsed order, and then pads it. The level getters and setters go through
 * UseAlternate, so flipping that flag switches which stored set later calls read or change.
 */
using System;
using SelneNo;

[Configuration(FormatKind.Binary)]
[Label]
internal sealed class ColorProfileBlock2 : BinaryRecordBase
{
	[Serialized]
	private short level1;

	[Serialized]
	private short level2;

	[Serialized]
	private short level3;

	[Serialized]
	private short alternateLevel1;

	[Serialized]
	private short alternateLevel2;

	[Serialized]
	private short alternateLevel3;

	private short version;

	private bool useAlternate;

	private HueRangeEntry[] entries;

	[DefaultConstructor]
	public ColorProfileBlock2()
	{
		Payload = new byte[100];
		Version = 2;
		UseAlternate = false;

		// Each entry's four values step by 30, and entry 0 wraps from 345 to 15. Each entry's
		// begin ramp and begin equal the previous entry's end and end ramp, so neighbouring ranges
		// overlap by their ramps and the six together go round the full 360.
		var defaultEntries = new HueRangeEntry[6];

		defaultEntries[0] = new HueRangeEntry();
		defaultEntries[0].SetBeginRamp(315);
		defaultEntries[0].SetBegin(345);
		defaultEntries[0].SetEnd(15);
		defaultEntries[0].SetEndRamp(45);

		defaultEntries[1] = new HueRangeEntry();
		defaultEntries[1].SetBeginRamp(15);
		defaultEntries[1].SetBegin(45);
		defaultEntries[1].SetEnd(75);
		defaultEntries[1].SetEndRamp(105);

		defaultEntries[2] = new HueRangeEntry();
		defaultEntries[2].SetBeginRamp(75);
		defaultEntries[2].SetBegin(105);
		defaultEntries[2].SetEnd(135);
		defaultEntries[2].SetEndRamp(165);

		defaultEntries[3] = new HueRangeEntry();
		defaultEntries[3].SetBeginRamp(135);
		defaultEntries[3].SetBegin(165);
		defaultEntries[3].SetEnd(195);
		defaultEntries[3].SetEndRamp(225);

		defaultEntries[4] = new HueRangeEntry();
		defaultEntries[4].SetBeginRamp(195);
		defaultEntries[4].SetBegin(225);
		defaultEntries[4].SetEnd(255);
		defaultEntries[4].SetEndRamp(285);

		defaultEntries[5] = new HueRangeEntry();
		defaultEntries[5].SetBeginRamp(255);
		defaultEntries[5].SetBegin(285);
		defaultEntries[5].SetEnd(315);
		defaultEntries[5].SetEndRamp(345);

		Entries = defaultEntries;
	}

	public ColorProfileBlock2(byte[] data)
	{
		// Any length other than 100 is rejected before parsing starts.
		if (data.Length != 100)
		{
			throw new PsdFormatException2(StringTable.GetString(1522723606));
		}

		// Layout: version at 0, flag at 2, alternate levels at 4, 6 and 8, levels at 10, 12 and
		// 14, then entries from 16.
		Version = BigEndianConverter.ReadBigEndianInt16(data, 0);
		short useAlternateValue = BigEndianConverter.ReadBigEndianInt16(data, 2);
		// Any nonzero flag value selects the alternate set.
		UseAlternate = Convert.ToBoolean(useAlternateValue);
		alternateLevel1 = BigEndianConverter.ReadBigEndianInt16(data, 4);
		alternateLevel2 = BigEndianConverter.ReadBigEndianInt16(data, 6);
		alternateLevel3 = BigEndianConverter.ReadBigEndianInt16(data, 8);
		level1 = BigEndianConverter.ReadBigEndianInt16(data, 10);
		level2 = BigEndianConverter.ReadBigEndianInt16(data, 12);
		level3 = BigEndianConverter.ReadBigEndianInt16(data, 14);
		Entries = new HueRangeEntry[6];
		for (int i = 0; i < Entries.Length; i++)
		{
			byte[] entryData = new byte[14];
			// Entry i starts at 16 + 14i, so entry 2 copies bytes 44 to 57 and entry 5 ends at
			// byte 99, the last byte of the block.
			Array.Copy(data, 16 + i * entryData.Length, entryData, 0, entryData.Length);
			Entries[i] = new HueRangeEntry(entryData);
		}
	}

	[Serialized]
	public short Version
	{
		get
		{
			return version;
		}

		private set
		{
			version = value;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether the alternate levels are used.
	/// </summary>
	[Serialized]
	public bool UseAlternate
	{
		get
		{
			return useAlternate;
		}

		set
		{
			useAlternate = value;
		}
	}

	public short GetLevel1()
	{
		// Both sets stay stored; only the one chosen by UseAlternate at call time is returned.
		if (UseAlternate)
		{
			return alternateLevel1;
		}
		return level1;
	}

	public void SetLevel1(short value)
	{
		if (UseAlternate)
		{
			alternateLevel1 = value;
			return;
		}
		level1 = value;
	}

	public short GetLevel2()
	{
		if (UseAlternate)
		{
			return alternateLevel2;
		}
		return level2;
	}

	public void SetLevel2(short value)
	{
		if (UseAlternate)
		{
			alternateLevel2 = value;
			return;
		}
		level2 = value;
	}

	public short GetLevel3()
	{
		if (UseAlternate)
		{
			return alternateLevel3;
		}
		return level3;
	}

	public void SetLevel3(short value)
	{
		if (UseAlternate)
		{
			alternateLevel3 = value;
			return;
		}
		level3 = value;
	}

	[Serialized]
	public HueRangeEntry[] Entries
	{
		get
		{
			return entries;
		}

		private set
		{
			entries = value;
		}
	}

	public override int GetVersion()
	{
		return 1752524082;
	}

	public override int GetFlags()
	{
		return Alignment.AlignUp(100);
	}

	public override int GetReserved()
	{
		return 5;
	}

	public override void ReadFields(StreamContainer stream, int paddingValue)
	{
		// Writes the signature first, then the fields in the same order the byte constructor reads
		// them, then each entry's own Save output.
		WriteSignature(stream);

		// Padding is computed against this offset, which is taken after the signature.
		var localTagStartOffset = stream.Position;

		stream.Write(BigEndianConverter.GetBytesBigEndianInt16(Version));

		var useAlternateShorted = Convert.ToInt16(UseAlternate);
		var useAlternateBytes = new byte[] { (byte)useAlternateShorted, 0 };
		stream.Write(useAlternateBytes);
		stream.Write(BigEndianConverter.GetBytesBigEndianInt16(alternateLevel1));
		stream.Write(BigEndianConverter.GetBytesBigEndianInt16(alternateLevel2));
		stream.Write(BigEndianConverter.GetBytesBigEndianInt16(alternateLevel3));
		stream.Write(BigEndianConverter.GetBytesBigEndianInt16(level1));
		stream.Write(BigEndianConverter.GetBytesBigEndianInt16(level2));
		stream.Write(BigEndianConverter.GetBytesBigEndianInt16(level3));
		foreach (var entry in Entries)
		{
			entry.Save(stream);
		}

		Alignment.PadToAlignment(stream, localTagStartOffset);
	}
}
