/// <summary>
/// The constructor reserves a block of header.GetChannelCount() rows, each header.GetHeight() * 2
/// bytes long, by moving the stream position past it. WriteShorts later seeks to startPosition +
/// rowSize * row and writes each short as big-endian bytes, which leaves the stream positioned just
/// after them.
/// </summary>
[StringValue("This class not in use. Remove this attribute when this class in use.")]
internal sealed class ShortArrayStreamWriter
{
	private readonly long startPosition;

	private readonly ZenviNor.StreamContainer stream;

	private readonly int rowSize;

	public ShortArrayStreamWriter(ZenviNor.StreamContainer stream, PsdHeader header)
	{
		this.stream = stream;
		startPosition = this.stream.Position;
		rowSize = header.GetHeight() * 2;
		int dataSize = rowSize * header.GetChannelCount();
		long endPosition = startPosition + dataSize;
		this.stream.Position = endPosition;
	}

	public void WriteShorts(short[] values, int row)
	{
		stream.Seek(startPosition + rowSize * row, ZenviNor.SeekOrigin.Begin);
		foreach (short value in values)
		{
			stream.Write(BigEndianConverter.Int16ToBigEndianBytes(value));
		}
	}
}
