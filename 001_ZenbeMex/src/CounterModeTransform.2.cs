/// <summary>
/// Fills a caller's buffer with blocks produced by writing a header through the wrapped stream and
/// reading each result back. The header is key material followed by a 4-byte big-endian counter.
/// WriteHeader must run before WriteBytes: it sizes counterBlock as the key material length + 4 +
/// blockSize, where blockSize is stream.GetPosition() at construction, and copies the key material
/// to the start.
/// </summary>
internal sealed class CounterModeTransform : IStreamWriter
{
    private readonly IByteStream stream;
    private readonly int blockSize;
    private byte[] counterBlock;

    public CounterModeTransform(IByteStream stream)
    {
        this.stream = stream;
        this.blockSize = stream.GetPosition();
    }

    public void WriteHeader(CipherParameters3 parameters)
    {
        KeyMaterial4 keyMaterial = parameters as KeyMaterial4;
        if (keyMaterial == null)
        {
            throw new global::System.ArgumentException(StringTable2.Lookup(-2077767586));
        }

        this.counterBlock = new byte[keyMaterial.dmbh() + 4 + this.blockSize];
        keyMaterial.dmbg(this.counterBlock, 0);
    }

    public IByteStream GetWriter()
    {
        return this.stream;
    }

    /// <summary>
    /// The counter restarts at 0 on every call. For example, with blockSize 16 and count 40, the
    /// loop fills bytes 0–31 using counters 0 and 1. The tail then uses counter 2, reads into the
    /// scratch area after the header and copies only the last 8 bytes.
    /// </summary>
    public int WriteBytes(byte[] buffer, int offset, int count)
    {
        ArgumentChecks.daah(buffer, offset, count, StringTable2.Lookup(-2076847580));
        int headerLength = this.counterBlock.Length - this.blockSize;
        int counterOffset = headerLength - 4;
        uint counter = 0;
        this.stream.Flush();
        int end = offset + count;
        int lastFullBlock = end - this.blockSize;
        while (offset <= lastFullBlock)
        {
            EndianBitConverter.WriteUInt32BigEndianAt(counter++, this.counterBlock, counterOffset);
            this.stream.WriteChunk(this.counterBlock, 0, headerLength);
            this.stream.ReadInto(buffer, offset);
            offset += this.blockSize;
        }

        if (offset < end)
        {
            EndianBitConverter.WriteUInt32BigEndianAt(counter, this.counterBlock, counterOffset);
            this.stream.WriteChunk(this.counterBlock, 0, headerLength);
            this.stream.ReadInto(this.counterBlock, headerLength);
            global::System.Array.Copy(this.counterBlock, headerLength, buffer, offset, end - offset);
        }

        return count;
    }
}
