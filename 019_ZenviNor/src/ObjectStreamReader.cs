/// <summary>
/// Reads a fixed sequence of values from a byte array and keeps none of them. ReadBody wraps the
/// bytes in a bit buffer, sets it as the stream, then reads bytes, counts, short values, versioned
/// values and two date pairs in a set order. ReadVersionedValue reads a count or a short depending
/// on the source's label.
/// </summary>
internal sealed class ObjectStreamReader : BitStreamReader
{
	private readonly byte[] data;

	private readonly DimensionData source;

	public ObjectStreamReader(byte[] data, DimensionData source)
	{
		this.data = data;
		this.source = source;
	}

	public override void ReadBody()
	{
		// Any failure while reading is swallowed, so a short or malformed buffer just ends the
		// read.
		try
		{
			BitBuffer bitReader = ByteConverter.BitVectorFromBytes(data, 0, null);
			SetStream(bitReader);
			ReadByteValue();
			ReadByteValue();
			ReadByteValue();
			ReadShortFromHandle();
			ReadVersionedValue();
			ReadCount();
			ReadCount();
			ReadShortFromHandle();
			ReadShortFromHandle();
			ReadCount();
			ReadShortFromHandle();
			ReadVersionedValue();
			ReadShortFromHandle();
			ReadVersionedValue();
			ReadShortFromHandle();
			ReadShortFromHandle();
			ReadShortFromHandle();
			ReadShortFromHandle();
			ReadShortFromHandle();
			ReadShortFromHandle();
			ReadCount();
			ReadCount();
			ReadCount();
			ReadCount();
			ReadCount();
			ReadDateTime();
			ReadDateTime();
			ReadCount();
			ReadCount();
			ReadShortFromHandle();
			ReadShortFromHandle();
			ReadCount();
			ReadCount();
			ReadCount();
			ReadCount();
			ReadCount();
			ReadCount();
			ReadCount();
			ReadCount();
		}
		catch
		{
		}
	}

	private int ReadVersionedValue()
	{
		if (source.GetLabel() == ResourceStrings2.GetString(-923302362))
{
    return ReadCount();
}

return ReadShortFromHandle();
	}

	private System.DateTime ReadDateTime()
	{
		long julianDay = ReadCount();
		long milliseconds = ReadCount();
		return ToDateTime(julianDay, milliseconds);
	}

	private static System.DateTime ToDateTime(long julianDay, long milliseconds)
	{
		// Subtracting 2415019 turns the Julian day into an OLE Automation day count, e.g. 2415021
		// becomes 2; the milliseconds are then added to that date.
		return System.DateTime.FromOADate(julianDay - 2415019).AddMilliseconds(milliseconds);
	}
}
