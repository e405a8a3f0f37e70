/// <summary>
/// Keeps state for bit-level work over a stream container: a 40000-byte staging buffer that starts
/// empty, a 32-bit accumulator with its bit count, and row data with a row cursor.
/// </summary>
internal sealed class BitStreamReader : IImageDataWriter
{
    private readonly global::Aspose.PSD.StreamContainer container;
    private RowData[] rows;
    private byte[] buffer;
    private int bufferPosition;
    private int bufferLength;
    private uint bitBuffer;
    private int bitCount;
    private int rowIndex;
    public BitStreamReader(Aspose.PSD.StreamContainer streamContainer)
    {
        container = streamContainer;
        buffer = new byte[40000];
        bufferPosition = 0;
        bufferLength = 0;
    }
}
