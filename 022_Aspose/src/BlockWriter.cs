using System.IO;

/// <summary>
/// Writes a sized block followed by its payload.
/// </summary>
internal abstract partial class BlockWriter
{
    protected abstract void GetPayload(int value);

    protected abstract int GetChunkType();

    protected abstract byte[] GetData();

    /// <summary>
    /// Writes the block.
    /// </summary>
    /// <param name="output">The output stream.</param>
    /// <param name="main">Indicates whether the block is the main one.</param>
    public void WriteBlock(Stream output, bool main)
    {
        byte[] outputByte = GetData();

        // This limit is 2^32, one more than the largest 32-bit unsigned value.
        long guaranteeLength = Constants2.UInt32Mask + 1L;
        // The length that is sent counts the payload plus the small block header.
        long sentLength = outputByte.Length + Constants2.SmallBlockSize;

        if (sentLength <= guaranteeLength)
        {
            // The main block writes zero in place of its length.
            var offset = main ? 0u : (uint)sentLength;
            using (var writer = new BinaryDataWriter(ByteConverter2.GetInstance(), output, false))
            {
                writer.Write(offset);
                writer.Write(GetChunkType());
            }
        }
        else
        {
            long offset = main ? 0u : (uint)sentLength;
            using (var writer = new BinaryDataWriter(ByteConverter2.GetInstance(), output, false))
            {
                if (main)
                {
                    writer.Write((uint)offset);
                    writer.Write(GetChunkType());
                }
                else
                {
                    // Above the 32-bit limit, a marker of 1 is written, and the 64-bit length
                    // follows after the chunk type.
                    writer.Write(1u);
                    writer.Write(GetChunkType());
                    writer.Write(offset);
                }
            }
        }

        // The payload bytes follow the header in every case.
        output.Write(outputByte, 0, outputByte.Length);
    }
}
