abstract class ChunkBase
{
    /// <summary>
    /// When overridden in a derived class returns data array for further saving.
    /// </summary>
    /// <returns>Data array for further saving.</returns>
    protected abstract byte[] GetPayload();

    /// <summary>
    /// Initializes a new instance of the <see cref="ChunkBase" /> class.
    /// </summary>
    protected ChunkBase()
    {
    }

    /// <summary>
    /// Writes a big-endian frame: a uint32 of payload length minus 4, then the payload, then a
    /// uint32 checksum.
    /// </summary>
    public void WriteTo(BigEndianStream stream)
    {
        byte[] data = this.GetPayload();
        // The checksum covers the whole payload, including its first 4 bytes.
        int checksum = ByteCounter.Calculate(data, data.Length);

        // Example: a 10-byte payload writes 6 here, 18 bytes in all. A payload under 4 bytes gives
        // a negative value that wraps when cast to uint.
        long length = data.Length - sizeof(uint);

        stream.WriteUInt32((uint)length);
        stream.Write(data, 0, data.Length);

        stream.WriteUInt32((uint)checksum);
    }
}
