/// <summary>
/// Models a fixed 100-byte record holding a version, a compressed flag, two sets of three shorts
/// and six 14-byte ArcAngles entries. The byte constructor parses that layout big-endian, and
/// WriteBody writes it back in the same order before padding. The PrimaryA/B/C accessors pick one
/// of the two short sets by the compressed flag. Set the flag before these values, because a setter
/// only writes the set that is active at that moment.
/// </summary>
[StringValue]
internal sealed class BlockHeader : BinaryBlockRecord
{
	private short primaryA;
	private short primaryB;
	private short primaryC;
	private short compressedPrimaryA;
	private short compressedPrimaryB;
	private short compressedPrimaryC;
	private short version;
	private bool compressed;
	private ArcAngles[] entries;

	public BlockHeader()
	{
		// Gives a new record a 100-byte data array, the same size the byte constructor insists on.
		SetData(new byte[100]);
		SetVersion(2);
		SetCompressed(false);
		// The six default windows each span 90 degrees in 30-degree steps and start 60 degrees
		// apart; entry 0 wraps past 360 (315, 345, 15, 45).
		var angles = new ArcAngles[6];
		angles[0] = new ArcAngles();
		angles[0].SetStartAngle(315);
		angles[0].SetSecondAngle(345);
		angles[0].SetThirdAngle(15);
		angles[0].SetEndAngle(45);
		angles[1] = new ArcAngles();
		angles[1].SetStartAngle(15);
		angles[1].SetSecondAngle(45);
		angles[1].SetThirdAngle(75);
		angles[1].SetEndAngle(105);
		angles[2] = new ArcAngles();
		angles[2].SetStartAngle(75);
		angles[2].SetSecondAngle(105);
		angles[2].SetThirdAngle(135);
		angles[2].SetEndAngle(165);
		angles[3] = new ArcAngles();
		angles[3].SetStartAngle(135);
		angles[3].SetSecondAngle(165);
		angles[3].SetThirdAngle(195);
		angles[3].SetEndAngle(225);
		angles[4] = new ArcAngles();
		angles[4].SetStartAngle(195);
		angles[4].SetSecondAngle(225);
		angles[4].SetThirdAngle(255);
		angles[4].SetEndAngle(285);
		angles[5] = new ArcAngles();
		angles[5].SetStartAngle(255);
		angles[5].SetSecondAngle(285);
		angles[5].SetThirdAngle(315);
		angles[5].SetEndAngle(345);
		SetEntries(angles);
	}

	public BlockHeader(byte[] data)
	{
		// The layout adds up to exactly 100 bytes: 2 for the version, 2 for the flag, 6 for the
		// compressed shorts and 6 for the plain shorts make 16, and six entries of 14 bytes make
		// 84.
		if (data.Length != 100)
		{
			throw new System.FormatException(ResourceStrings2.GetString(-923666543));
		}

		SetVersion(BigEndianConverter.ReadInt16BigEndian(data, 0));
		// Any nonzero short reads as true; the [1, 0] pair written by WriteBody reads back as 256
		// and so as true.
		bool isCompressed = System.Convert.ToBoolean(BigEndianConverter.ReadInt16BigEndian(data, 2));
		SetCompressed(isCompressed);
		// In the data, the compressed set sits at offsets 4 to 9, ahead of the uncompressed set at
		// offsets 10 to 15.
		compressedPrimaryA = BigEndianConverter.ReadInt16BigEndian(data, 4);
		compressedPrimaryB = BigEndianConverter.ReadInt16BigEndian(data, 6);
		compressedPrimaryC = BigEndianConverter.ReadInt16BigEndian(data, 8);
		primaryA = BigEndianConverter.ReadInt16BigEndian(data, 10);
		primaryB = BigEndianConverter.ReadInt16BigEndian(data, 12);

		primaryC = BigEndianConverter.ReadInt16BigEndian(data, 14);

		SetEntries(new ArcAngles[6]);
		for (int i = 0; i < GetEntries().Length; i++)
		{
			byte[] entryData = new byte[14];
			// Entry i starts at 16 + 14 * i, so the last entry (i = 5) covers bytes 86 to 99.
			System.Array.Copy(data, 16 + i * entryData.Length, entryData, 0, entryData.Length);
			GetEntries()[i] = new ArcAngles(entryData);
		}
	}

	public short GetVersion()
	{
		return version;
	}

	private void SetVersion(short value)
	{
		version = value;
	}


	public bool IsCompressed()
	{
		return compressed;
	}

	public void SetCompressed(bool value)
	{
		compressed = value;
	}

	public short GetPrimaryA()
	{
		if (IsCompressed())
		{
			return compressedPrimaryA;
		}
		return primaryA;
	}

	/// <summary>
	/// Writes only the set chosen by the current flag; toggling SetCompressed later makes the
	/// getters return the other, untouched set.
	/// </summary>
	public void SetPrimaryA(short value)
	{
		if (IsCompressed())
		{
			compressedPrimaryA = value;
			return;
		}

		primaryA = value;
	}

	public short GetPrimaryB()
	{
		if (IsCompressed())
		{
			return compressedPrimaryB;
		}
		return primaryB;
	}

	public void SetPrimaryB(short value)
	{
		if (IsCompressed())
		{
			compressedPrimaryB = value;
			return;
		}

		primaryB = value;
	}

	public short GetPrimaryC()
	{
		if (IsCompressed())
		{
			return compressedPrimaryC;
		}
		return primaryC;
	}

	public void SetPrimaryC(short value)
	{
		if (IsCompressed())
		{
			compressedPrimaryC = value;
			return;
		}

		primaryC = value;
	}

	public ArcAngles[] GetEntries()
	{
		return entries;
	}

	private void SetEntries(ArcAngles[] value)
	{
		entries = value;
	}

	public override int GetSize()
	{
		return 1752524082;
	}

	public override int GetCrc()
	{
		return StreamPaddingHelper.Align(100);
	}

	public override int GetFlags()
	{
		return 5;
	}


	public override void WriteBody(ZenviNor.StreamContainer stream, int mode)
	{
		WriteOwnHeader(stream);
		// pos marks where the body starts, after WriteOwnHeader, and is passed to PadStream once
		// the body is written.
		long pos = stream.Position;
		stream.Write(BigEndianConverter.Int16ToBigEndianBytes(GetVersion()));
		// The flag takes two bytes, the boolean as one byte followed by zero, which keeps the
		// later fields at the same offsets the parser reads.
		byte[] compressedFlag = new byte[] {System.Convert.ToByte(IsCompressed()), 0};
		stream.Write(compressedFlag);
		stream.Write(BigEndianConverter.Int16ToBigEndianBytes(compressedPrimaryA));
		stream.Write(BigEndianConverter.Int16ToBigEndianBytes(compressedPrimaryB));
		stream.Write(BigEndianConverter.Int16ToBigEndianBytes(compressedPrimaryC));
		stream.Write(BigEndianConverter.Int16ToBigEndianBytes(primaryA));
		stream.Write(BigEndianConverter.Int16ToBigEndianBytes(primaryB));
		stream.Write(BigEndianConverter.Int16ToBigEndianBytes(primaryC));
		foreach (ArcAngles entry in GetEntries())
		{
			entry.Write(stream);
		}

		StreamPaddingHelper.PadStream(stream, pos);
	}
}
