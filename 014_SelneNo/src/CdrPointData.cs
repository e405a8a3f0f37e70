/*
 * Holds a point as two doubles and converts it to and from a 16-byte big-endian form, with X in
 * bytes 0–7 and Y in bytes 8–15. The byte-array constructor parses that layout, and ReadFields
 * writes the same layout after the signature, so the two round-trip.
 */
using SelneNo;

[Configuration(FormatKind.Binary)]
[Label]
internal sealed class CdrPointData : ImageHeaderBase
{
	private double xCoordinate;

	private double yCoordinate;

	public CdrPointData(double x, double y)
	{
		X = x;
		Y = y;
	}

	[DefaultConstructor]
	public CdrPointData()
		: this(0.0, 0.0)
	{
	}

	public CdrPointData(byte[] data)
	{
		// Any length other than 16 is rejected before reading, so both 8-byte reads stay inside
		// the array.
		if (data.Length != 16)
		{
			throw new PsdFormatException2(StringTable.GetString(1522723000));
		}
		int offset = 0;
		X = BigEndianConverter.ReadBigEndianDouble(data, offset);
		offset += 8;
		Y = BigEndianConverter.ReadBigEndianDouble(data, offset);
	}

	[Serialized]
	public double X
	{
		get
		{
			return xCoordinate;
		}
		set
		{
			xCoordinate = value;
		}
	}

	[Serialized]
	public double Y
	{
		get
		{
			return yCoordinate;
		}
		set
		{
			yCoordinate = value;
		}
	}

	public override int GetSignature()
	{
		return 943868237;
	}

	public override int GetVersion()
	{
		return 1719169648;
	}

	public override int GetFlags()
	{
		return 16;
	}

	public override int GetReserved()
	{
		return 5;
	}

	public override void ReadFields(StreamContainer container, int size)
	{
		WriteSignature(container);
		byte[] xBytes = BigEndianConverter.GetBytesBigEndianDouble(X);
		byte[] yBytes = BigEndianConverter.GetBytesBigEndianDouble(Y);
		container.Write(xBytes);
		container.Write(yBytes);
	}
}
