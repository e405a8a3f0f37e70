using Aspose.PSD.CoreExceptions;

internal sealed class TimeResourceLoader : PngChunk
{
	#region Constructors

	public TimeResourceLoader()
	{
	}

	#endregion

	#region Methods

	public override ChunkKind GetChunkType()
	{
		return ChunkKind.tIME;
	}

	/// <summary>
	/// Reads a 7-byte big-endian timestamp: a 2-byte year, then month, day, hour, minute and second
	/// as one byte each.
	/// </summary>
	protected override ChunkBase ReadChunk(BigEndianStream stream, int length)
	{
		TimestampBlock block = new TimestampBlock();
		if (length < 7)
		{
			throw new ImageLoadException(string.Format(StringTable.DecodeString(2109618191), 7));
		}

		// Any bytes past the seventh are read but ignored.
		System.Byte[] data = new byte[length];
		stream.Read(data, 0, data.Length);
		System.UInt16 year = BigEndianConverter.ReadUInt16(data, 0);
		System.Byte month = data[2];
		System.Byte day = data[3];
		System.Byte hour = data[4];
		System.Byte minute = data[5];
		System.Byte second = data[6];
		// Out-of-range fields, such as month 0, make DateTime throw; such a timestamp is left unset.
		// A leap second (60) is kept as the last second of its minute.
		try
		{
			block.SetTimestamp(new System.DateTime(year, month, day, hour, minute, System.Math.Min((int)second, 59)));
		}
		catch (System.ArgumentOutOfRangeException)
		{
		}
		return block;
	}

	#endregion
}
