using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Psd.Resources;

[StringValue]
internal sealed class GuideResourceBlock : BinaryRecord
{
    private readonly List<GuideResource> guides = new List<GuideResource>();
    private int version = 1;
    private int width = 576;
    private int height = 576;

    public GuideResourceBlock()
    {
        // Resource level 1032 identifies this block.
        Level = 1032;
    }

    public GuideResource[] Guides()
    {
        return guides.ToArray();
    }

    /// <summary>
    /// Null clears all guides rather than throwing; the array is copied into the internal list.
    /// </summary>
    public void SetGuides(GuideResource[] value)
    {
        guides.Clear();
        if (value != null)
        {
            guides.AddRange(value);
        }
    }

    public int GuideCount()
    {
        return guides.Count;
    }

    public int Version()
    {
        return version;
    }

    public void SetVersion(int value)
    {
        version = value;
    }

    public int Width()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int Height()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    public override int GetBodyLength()
    {
        // 16 header bytes (four Int32 fields) plus 5 bytes per guide; for example, 3 guides give
        // 31, matching WriteBody.
        return 16 + guides.Count * 5;
    }

    public override int GetFlags()
    {
        return 4;
    }

    protected override void WriteBody(StreamContainer stream)
    {
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(version));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(width));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(height));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(guides.Count));
        foreach (GuideResource guide in guides)
        {
            // Locations are stored multiplied by 32; for example, location 10 is written as 320,
            // big-endian.
            stream.Write(BigEndianConverter.Int32ToBigEndianBytes(guide.Location * 32));
            stream.WriteByte((byte)guide.Direction);
        }
    }
}
