/// <summary>
/// Writes byte ranges, integers, blocks from an input to an output at given offsets, and composites
/// of two inputs into one output. It also has a Flush member.
/// </summary>
internal interface IByteWriter
{
    void WriteBytes(byte[] buffer, int offset, int count);

    void WriteBytesPair(byte[] buffer, int offset, byte[] output);

    int WriteInt(int value);

    int WriteBlock(byte[] input, int inputOffset, int count, byte[] output, int outputOffset);

    int WriteComposite(byte[] first, byte[] second, int offset, int count, byte[] output, int outputOffset);

    void Flush();
}
