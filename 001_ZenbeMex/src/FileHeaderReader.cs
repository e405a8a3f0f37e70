/*
 * Base for header readers that, on construction, remember where the header starts, read the single
 * byte 511 bytes past it for GetMarkerByte, and seek back so subclasses read from the start; the
 * stream must be seekable and hold at least 512 bytes from that point.
 */
using System.IO;

internal abstract class FileHeaderReader
{
    private readonly BinaryReader mReader;
    private readonly long mBaseStreamPositionOffset;
    private readonly int mVersion;

    protected FileHeaderReader(BinaryReader reader)
    {
        mReader = reader;
        mBaseStreamPositionOffset = reader.BaseStream.Position;
        
        reader.BaseStream.Seek(511, SeekOrigin.Current);
        mVersion = reader.ReadByte();
        
        reader.BaseStream.Seek(mBaseStreamPositionOffset, SeekOrigin.Begin);
    }

    protected long GetStartPosition()
    {
        return mBaseStreamPositionOffset;
    }

    protected int GetMarkerByte()
    {
        return mVersion;
    }

    protected BinaryReader GetReader()
    {
        return mReader;
    }
}
