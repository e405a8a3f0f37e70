/*
 * Reads a stream one bit at a time, most significant bit first. It rereads the current byte and
 * seeks back one byte until all eight of its bits are used. The stream must therefore support
 * seeking, and byte reads and bit reads move the same position.
 */
using System.IO;

internal sealed class BitReader
{
    private Stream stream;
    private int bitPosition = 7;
    public BitReader(Stream stream)
    {
        this.stream = stream;
    }
    /// <summary>
    /// Masking with 255 means an end-of-stream result of -1 comes back as 255.
    /// </summary>
    public short ReadUnsignedByte()
    {
        return (short)(stream.ReadByte() & 255);
    }
    public void ReadBytes(short[] buff)
    {
        for (int i = 0; i < buff.Length; i++)
            buff[i] = (short)(stream.ReadByte() & 255);
    }
    /// <summary>
    /// Example: for byte 0xA0 (1010 0000) at bitPosition 7 the mask is 0x80 and the result is 1.
    /// bitPosition drops to 6 and the stream steps back, so the same byte is read next time. Only
    /// after bit 0 does bitPosition reset to 7 and the stream stay on the next byte.
    /// </summary>
    public int ReadBit()
    {
        var currentByte = ReadUnsignedByte();
        int requiredBit = 1 << bitPosition;
        int result = (currentByte & requiredBit) >> bitPosition;
        bitPosition--;
        if (bitPosition == -1)
        {
            bitPosition = 7;
            return result;
        }
        else
        {
            SkipBytes(-1);
            return result;
        }
    }
    /// <summary>
    /// Bits are shifted in from the right, so reading 1, 0, 1 gives 5.
    /// </summary>
    public int ReadBits(long length)
    {
        int result = 0;
        for (int i = 0; i < length; i++)
            result = (result << 1) | ReadBit();
        return result;
    }
    public void SkipBytes(int offset)
    {
        stream.Position += offset;
    }
    /// <summary>
    /// Reads the bitPosition+1 bits left in the current byte (5 of them from bitPosition 4), which
    /// resets bitPosition to 7 and moves past that byte; when already aligned it does nothing.
    /// </summary>
    public void AlignToByte()
    {
        if (bitPosition != 7)
            ReadBits((long)(bitPosition + 1));
    }
    public bool IsAtEnd()
    {
        return (stream.Position == stream.Length) ? true : false;
    }
}
