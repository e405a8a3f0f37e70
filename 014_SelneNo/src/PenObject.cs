/*
 * Holds one pen's style, width, color and brush kind, filled from any of three record layouts or
 * through setters, and turns it into a StrokeStyle on demand. Each reader ends with
 * UpdateBrushKind so that a null style suppresses drawing. CreatePen picks the brush from the
 * brush kind and then applies the dash, cap and join parts of the style flags.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed class PenObject : IItemProvider
{
    private PenStyleFlags style;
    private float width;
    private ArgbColor color;
    private int index;
    private BrushHandle hatchStyle;
    private byte[] patternData;
    private PenObject.PenBrushKind brushKind;

    /// <summary>
    /// The defaults describe a solid black pen one unit wide.
    /// </summary>
    internal PenObject()
    {
        this.style = PenStyleFlags.Solid;
        this.width = 1f;
        this.color = ArgbColor.Black;
        this.hatchStyle = default(BrushHandle);
        this.brushKind = PenObject.PenBrushKind.Solid;
    }

    internal void ReadLegacyPen(ShapeDataReader reader)
    {
        this.style = (PenStyleFlags)reader.ReadInt16();
        // Zero or negative widths are raised to 1, for example 0 or -3 becomes 1; the next 16-bit
        // field is skipped.
        this.width = Math.Max(reader.ReadInt16(), (short)1);
        reader.ReadInt16();
        this.color = reader.ReadColorValue();
        this.UpdateBrushKind();
    }

    internal void ReadPenInt32(GeometryReader reader)
    {
        this.index = reader.ReadInt32();
        this.style = (PenStyleFlags)reader.ReadInt32();
        this.width = Math.Max(reader.ReadInt32(), 1);
        reader.ReadInt32();
        this.color = reader.ReadColor();
        this.UpdateBrushKind();
    }

    internal void ReadPenExtended(GeometryReader reader)
    {
        this.index = reader.ReadInt32();
        reader.ReadInt32();
        // The bitmap offset and size are kept only to load the pattern bits for a DIB pattern
        // brush.
        int bitsOffset = reader.ReadInt32();
        reader.ReadInt32();
        int bitsSize = reader.ReadInt32();
        this.style = (PenStyleFlags)(int)reader.ReadUInt32();
        this.width = Math.Max(reader.ReadInt32(), 1);
        PenFlags brushStyle = (PenFlags)(int)reader.ReadUInt32();
        // A color is read only for solid and hatched brushes; for other brushes the field is
        // skipped to keep the reader aligned.
        if (brushStyle == PenFlags.Solid || brushStyle == PenFlags.Hatched)
        {
            this.color = reader.ReadColor();
        }
        else
        {
            reader.ReadInt32();
        }

        this.hatchStyle = (BrushHandle)reader.ReadInt32();
        if ((brushStyle & PenFlags.Hatched) == PenFlags.Hatched)
        {
            this.brushKind = PenObject.PenBrushKind.Hatch;
        }

        // The array is read only to advance past it.
        reader.ReadIntArray();
        if (brushStyle == PenFlags.DibPatternPt)
        {
            this.brushKind = PenObject.PenBrushKind.Texture;
            reader.ReadInt32();
            this.patternData = ImageDataReader.ReadBitmapBits(reader, bitsOffset, bitsSize);
        }

        this.UpdateBrushKind();
    }

    /// <summary>
    /// Returns null for a null pen, so callers must treat null as nothing to draw. The background
    /// color is used only by hatch brushes.
    /// </summary>
    internal StrokeStyle CreatePen(ArgbColor backgroundColor)
    {
        StrokeStyle pen;
        switch (this.brushKind)
        {
            case PenObject.PenBrushKind.None:
                return null;
            case PenObject.PenBrushKind.Hatch:
                pen = new StrokeStyle(new HatchPattern(this.hatchStyle, this.color, backgroundColor), this.width);
                break;
            case PenObject.PenBrushKind.Texture:
                pen = new StrokeStyle(new TextureBrushModel(this.patternData, WrapMode.Tile), this.width);
                break;
            // Solid and any unlisted kind draw with the plain color.
            default:
                pen = new StrokeStyle(this.color, this.width);
                break;
        }

        ApplyDashStyle(pen, this.style & PenStyleFlags.StyleMask);
        ApplyLineCap(pen, this.style & PenStyleFlags.EndCapMask);
        ApplyLineJoin(pen, this.style & PenStyleFlags.JoinMask);
        return pen;
    }

    /// <summary>
    /// Can only lower the kind to None; it never restores another kind, so a later non-null style
    /// still leaves the kind at None.
    /// </summary>
    private void UpdateBrushKind()
    {
        if ((this.style & PenStyleFlags.StyleMask) == PenStyleFlags.Null)
        {
            this.brushKind = PenObject.PenBrushKind.None;
        }
    }

    private static void ApplyDashStyle(StrokeStyle pen, PenStyleFlags dashStyle)
    {
        switch (dashStyle)
        {
            case PenStyleFlags.Solid:
                pen.SetDashStyle(DashStyle.Solid);
                return;
            case PenStyleFlags.Dash:
                pen.SetDashStyle(DashStyle.Dash);
                return;
            case PenStyleFlags.Dot:
                pen.SetDashStyle(DashStyle.Dot);
                return;
            case PenStyleFlags.DashDot:
                pen.SetDashStyle(DashStyle.DashDot);
                return;
            case PenStyleFlags.DashDotDot:
                pen.SetDashStyle(DashStyle.DashDotDot);
                return;
            // An unrecognized dash value leaves the pen's dash style as it is.
            default:
                return;
        }
    }

    private static void ApplyLineCap(StrokeStyle pen, PenStyleFlags endCap)
    {
        LineCap cap;
        switch (endCap)
        {
            case PenStyleFlags.EndCapRound:
                cap = LineCap.Round;
                break;
            case PenStyleFlags.EndCapSquare:
                cap = LineCap.Square;
                break;
            case PenStyleFlags.EndCapFlat:
                cap = LineCap.Flat;
                break;
            // Any cap other than round, square or flat throws, which makes CreatePen fail.
            default:
                throw new InvalidOperationException(StringDecoder.DecodeString(312940716));
        }

        pen.SetStartCap(cap);
        pen.SetEndCap(cap);
    }

    private static void ApplyLineJoin(StrokeStyle pen, PenStyleFlags join)
    {
        if (join == PenStyleFlags.JoinRound)
        {
            pen.SetLineJoin(LineJoin.Round);
            return;
        }

        if (join == PenStyleFlags.JoinBevel)
        {
            pen.SetLineJoin(LineJoin.Bevel);
            return;
        }

        if (join == PenStyleFlags.JoinMiter)
        {
            pen.SetLineJoin(LineJoin.Miter);
            return;
        }

        // Any join other than round, bevel or miter throws, which also makes CreatePen fail.
        throw new InvalidOperationException(StringDecoder.DecodeString(312940608));
    }

    PixelKind2 IItemProvider.GetItem()
    {
        return PixelKind2.Pen;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
    }

    /// <summary>
    /// The brush kind is recomputed here, while SetPenColor does not change it.
    /// </summary>
    internal void SetStyleFlags(PenStyleFlags value)
    {
        this.style = value;
        this.UpdateBrushKind();
    }

    internal void SetPenColor(ArgbColor value)
    {
        this.color = value;
    }
}
