internal sealed class ResourceHeaderRecord : ChunkBase
{
    private int layerIndex;

    public int GetLayerIndex()
    {
        return layerIndex;
    }

    public void SetLayerIndex(int api)
    {
        layerIndex = api;
    }

    /// <summary>
    /// Gets the block data.
    /// </summary>
    /// <returns>Bytes array with block data.</returns>
    protected override byte[] BuildPayload()
    {
        // Payload is 8 bytes: a fixed big-endian 32-bit tag, then the layer index as an unsigned
        // 32-bit value.
        byte[] data = new byte[8];

        BigEndianConverter.WriteBytes(0x67414D41u, data, 0L);
        // A negative layer index is written as its two's-complement unsigned value.
        BigEndianConverter.WriteBytes((uint)layerIndex, data, 4L);

        return data;
    }
}
