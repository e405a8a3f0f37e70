/// <summary>
/// Pairs a BitSet built from the width and height with the given byte array, which is kept by
/// reference rather than copied.
/// </summary>
internal sealed class SizedBuffer
{
    private readonly BitSet _size;

    private readonly byte[] packedFrameBytes;

    internal SizedBuffer(int width, int height, byte[] pictureData)
    {
        _size = new BitSet(width, height);
        packedFrameBytes = pictureData;
    }

    internal BitSet GetSize()
    {
        return _size;
    }

    internal byte[] GetData()
    {
        return packedFrameBytes;
    }
}
