/*
 * Compress returns the data unchanged. GetLevel is compressionCode plus 3, and GetLength is
 * sourceWidth times sourceHeight times that level.
 */
using SelneNo.ImageOptions;

internal sealed class TiffBlockWriter : TiffSubsampledWriter, ICompressor
{
    public TiffBlockWriter(TiffOptions options) : base(options)
    {
    }

    public byte[] Compress(byte[] data)
    {
        return data;
    }

    public int GetLevel()
    {
        return 1 + compressionCode + 2;
    }

    public long GetLength()
    {
        return sourceWidth * sourceHeight * GetLevel();
    }
}
