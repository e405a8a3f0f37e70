/*
 * Holds fill settings read from several binary record layouts and turns them into a brush. These
 * settings are style, colours, hatch pattern, texture bytes and wrap mode. Each Read method
 * overwrites only the fields its layout carries, so the constructor defaults survive for the rest.
 * CreateBrush switches on fillStyle and stores the brush it builds in the brush field. The id
 * field serves both GetId and SetPosition.
 */
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class FillDescriptor : IPositionSetter
{
    private int id;

    private FillStyle fillStyle;

    private RgbColor foreColor;

    private RgbColor backColor;

    private HatchPattern hatchStyle;

    private BrushBase brush;

    private byte[] imageData;

    private WrapMode wrapMode;

    /// <summary>
    /// No reader sets backColor, so hatch brushes use white unless SetBackColor is called.
    /// </summary>
    internal FillDescriptor()
    {
        fillStyle = FillStyle.Solid;
        foreColor = RgbColor.Black;
        backColor = RgbColor.White;
        hatchStyle = HatchPattern.Horizontal;
    }

    /// <summary>
    /// Big-endian layout: Int16 style, a colour, then Int16 hatch.
    /// </summary>
    internal void ReadLegacyFill(BigEndianReader br)
    {
        fillStyle = (FillStyle)br.ReadInt16();
        foreColor = br.ReadColor();
        hatchStyle = (HatchPattern)br.ReadInt16();
    }

    internal void ReadImageFill(BigEndianReader br)
    {
        fillStyle = FillStyle.Texture;
        wrapMode = WrapMode.Tile;
        // Requests the full stream length. BinaryReader.ReadBytes returns fewer bytes when the
        // stream ends first, so the array holds everything from the current position to the end.
        imageData = br.ReadBytes((int)br.BaseStream.Length);
    }

    internal void ReadLargeImageFill(BigEndianReader br)
    {
        fillStyle = FillStyle.Texture;
        wrapMode = WrapMode.Tile;
        // Only the bytes after the current position are counted, and the count is narrowed to int.
        int remainingBytes = (int)(br.BaseStream.Length - br.BaseStream.Position);
        imageData = ImageFileHelper.ReadBitmapWithHeader(br, remainingBytes);
    }

    internal void ReadFillRecord(PsdBinaryReader br)
    {
        id = br.ReadInt32();
        fillStyle = (FillStyle)(int)br.ReadUInt32();
        foreColor = br.ReadRgb();
        hatchStyle = (HatchPattern)br.ReadInt32();
    }

    internal void ReadImageRecord(PsdBinaryReader br)
    {
        // Offsets in this record are relative to 8 bytes before the entry position. For example,
        // entry at 108 gives index 100, and a dataOffset of 40 gives dataStart 140.
        int index = (int)br.BaseStream.Position - 8;
        id = br.ReadInt32();
        fillStyle = FillStyle.Texture;
        wrapMode = WrapMode.Tile;
        br.ReadInt32();
        int dataOffset = br.ReadInt32();
        int colorCount = br.ReadInt32();
        br.ReadInt32();
        int dataLength = br.ReadInt32();
        long dataStart = (long)index + dataOffset;
        long streamLength = br.BaseStream.Length;
        // Rejects a data start outside the stream and negative or too-large counts, comparing in
        // long so the sum cannot overflow. For example, with stream length 200 and dataStart 140,
        // colorCount and dataLength may each be at most 60.
        if (dataStart < 0 || dataStart > streamLength || colorCount < 0 || dataLength < 0 || colorCount > streamLength - dataStart || dataLength > streamLength - dataStart)
        {
            throw new EndOfStreamException();
        }
        br.BaseStream.Position = dataStart;
        imageData = ImageFileHelper.ReadBitmapWithPalette(br, colorCount, dataLength);
    }

    internal BrushBase CreateBrush(AffineMatrix2 ctx)
    {
        switch (fillStyle)
        {
        case FillStyle.None:
            return null;
        case FillStyle.Solid:
            brush = new SolidFillBrush(foreColor);
            break;
        case FillStyle.Hatch:
            // The cast keeps the numeric value, so HatchPattern numbers are read as System.Drawing
            // HatchStyle numbers.
            brush = new HatchBrushData((HatchStyle)hatchStyle, foreColor, backColor);
            break;
        case FillStyle.Texture:
        {
            ImageFill imageFill = new ImageFill(imageData, wrapMode);
            // The texture is placed through the caller's transform.
            imageFill.ApplyTransform(ctx);
            brush = imageFill;
            break;
        }
        // These styles build no new brush, and the method returns the current brush field.
        case FillStyle.Ramp:
        case FillStyle.Pane:
        case FillStyle.Star:
        case FillStyle.Plaid:
        case FillStyle.Diabolo:
        case FillStyle.Conic:
        case FillStyle.Shape:
            break;
        }
        return brush;
    }

    ItemKind IPositionSetter.GetKind()
    {
        return ItemKind.Fill;
    }

    public int GetId()
    {
        return id;
    }

    /// <summary>
    /// Position and id share one field, so setting a position changes what GetId returns.
    /// </summary>
    public void SetPosition(int value)
    {
        id = value;
    }

    internal FillStyle GetFillStyle()
    {
        return fillStyle;
    }

    internal void SetFillStyle(FillStyle value)
    {
        fillStyle = value;
    }

    internal RgbColor GetForeColor()
    {
        return foreColor;
    }

    internal void SetForeColor(RgbColor value)
    {
        foreColor = value;
    }

    internal RgbColor GetBackColor()
    {
        return backColor;
    }

    internal void SetBackColor(RgbColor value)
    {
        backColor = value;
    }

    internal HatchPattern GetHatchStyle()
    {
        return hatchStyle;
    }

    internal void SetHatchStyle(HatchPattern value)
    {
        hatchStyle = value;
    }
}
