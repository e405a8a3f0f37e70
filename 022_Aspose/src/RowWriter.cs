/// <summary>
/// Writes rows of big-endian 16-bit values into a region of the stream. The region is reserved at
/// construction as the row size (twice the header height, in bytes) times the channel count, and
/// the stream is left past its end.
/// </summary>
[LabelAttribute3("This class not in use. Remove this attribute when this class in use.")]
internal sealed class RowWriter
{
    private readonly long _startPosition;
    private readonly Aspose.PSD.StreamContainer _stream;
    private readonly int _rowSize;

    public RowWriter(Aspose.PSD.StreamContainer stream, PsdHeader2 header)
    {
        this._stream = stream;
        this._startPosition = this._stream.Position;
        this._rowSize = header.Height() * 2;

        int maybeOffset = this._rowSize * header.ChannelCount();
        long maxPosition = this._startPosition + maybeOffset;

        this._stream.Position = maxPosition;
    }

    public void WriteRow(short[] values, int rowIndex)
    {
        // Each row's offset is computed from the start position, so rows can be written in any
        // order.
        this._stream.Seek(this._startPosition + this._rowSize * rowIndex, Aspose.PSD.SeekOrigin.Begin);
        foreach (short value in values)
        {
            this._stream.Write(BigEndianConverter.ToBytes(value));
        }
    }
}
