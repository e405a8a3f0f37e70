/// <summary>
/// Reads and decodes length-prefixed blocks through the MultiLayerCipher base. The first 4 bytes,
/// after decoding, give a little-endian payload length. AlignedSize turns that length into the full
/// block size to read, and the payload is returned without its prefix.
/// </summary>
internal sealed class LengthPrefixedReader2 : MultiLayerCipher
{
    public LengthPrefixedReader2(byte[] data, long offset) : base(data, offset)
    {
    }
    public byte[] ReadPrefixedBlock(ByteSource5 stream, IStreamMeta key)
    {
        // The 4-byte header is decoded on its own just to learn the length. It is then copied
        // back, still encoded, in front of the rest, so the whole block is decoded as one unit.
        byte[] header = new byte[4];
        ReadFully(stream, header, 0, new int?(header.Length));
        int length = MultiLayerCipher.ReadInt32LE(base.TransformLayers(header, false), 0);
        int alignedLength = MultiLayerCipher.AlignedSize(length);
        // The header is already consumed, so only alignedLength minus 4 more bytes are read, into
        // the block starting at offset 4.
        int remaining = alignedLength - 4;
        byte[] block = new byte[alignedLength];
        ReadFully(stream, block, 4, new int?(remaining));
        System.Buffer.BlockCopy(header, 0, block, 0, 4);
        byte[] decoded = base.TransformLayers(block, false);
        byte[] result = new byte[length];
        System.Buffer.BlockCopy(decoded, 4, result, 0, length);
        return result;
    }
    /// <summary>
    /// Decodes an already-loaded block and returns the length bytes that follow the 4-byte prefix.
    /// </summary>
    public byte[] DecodeBlock(byte[] data)
    {
        byte[] decoded = base.TransformLayers(data, false);
        int length = MultiLayerCipher.ReadInt32LE(decoded, 0);
        byte[] result = new byte[length];
        System.Buffer.BlockCopy(decoded, 4, result, 0, length);
        return result;
    }
    /// <summary>
    /// A null count means everything from offset to the end of buffer. The loop stops as soon as
    /// aeaw returns zero or less, without checking whether remaining reached zero.
    /// </summary>
    private static void ReadFully(ByteSource5 stream, byte[] buffer, int offset, int? count)
    {
        int? requested = count;
        int total;
        if (requested == null)
        {
            requested = new int?(buffer.Length - offset);
            total = requested.GetValueOrDefault();
        }
        else
        {
            total = count.GetValueOrDefault();
        }
        int remaining = total;
        int read;
        while ((read = stream.aeaw(buffer, offset, remaining)) > 0)
        {
            offset += read;
            remaining -= read;
        }
    }
}
