/*
 * Tracks a stream with a byte buffer and a position. The buffer starts null and the position
 * starts at zero.
 */
using Aspose.PSD;

internal sealed class StreamBufferState
{
    private StreamContainer stream;
    private byte[] buffer;
    private int position;

    public StreamBufferState(StreamContainer stream)
    {
        this.stream = stream;
    }
}
