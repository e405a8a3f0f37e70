/// <summary>
/// Seeks to the given offset and writes a 16-bit segment count through the big-endian writer; when
/// the count is nonzero, a flags octet, the break values and the buffer bytes follow.
/// </summary>
internal sealed class ArrayRecordWriter
{
	private BigEndianWriter _writer;

	public ArrayRecordWriter(BigEndianWriter writer)
	{
		this._writer = writer;
	}

	internal void WriteRecord(SegmentInfo segmentInfo, long offset)
	{
		this._writer.Seek(offset);
		this._writer.WriteUInt16((ushort)segmentInfo.GetSegmentCount());

		if (segmentInfo.GetSegmentCount() > 0)
		{
			this._writer.WriteOctet(segmentInfo.GetFlags());

			// The bound is inclusive, so 3 segments write 4 breaks.
			for (int i = 0; i <= segmentInfo.GetSegmentCount(); i++)
			{
				this._writer.WriteInteger(segmentInfo.GetFlags(), segmentInfo.GetBreaks()[i]);
			}

			for (int i = 0; i < segmentInfo.GetBuffer().Length; i++)
			{
				this._writer.WriteUInt8(segmentInfo.GetBuffer()[i]);
			}
		}
	}
}
