/*
 * Describes a pen read from one of three binary layouts and turns it into a PenSettings. Each
 * reader fills in the flags, width and color, and the extended layout also reads hatch or texture
 * data. Every reader ends with UpdateFillKind, so a Null style overrides any fill chosen while
 * reading. CreatePen picks a brush by fillKind, then applies dash, cap and join from masked flag
 * bits; cap and join values outside the three known ones throw.
 */
using System;

internal sealed partial class PenDescriptor : IConfigurable
{
    private PenFlags penFlags;
    private float width;
    private ArgbColor3 color;
    private int level;
    private HatchKind hatchKind;
    private byte[] textureBytes;
    /// <summary>
    /// Selects the brush CreatePen builds; None makes it return null instead of a pen.
    /// </summary>
    private PenDescriptor.hvk fillKind;

    internal PenDescriptor()
    {
        this.penFlags = PenFlags.Solid;
        this.width = 1f;
        this.color = ArgbColor3.Black;
        this.hatchKind = default(HatchKind);
        this.fillKind = PenDescriptor.hvk.KnownColor;
    }

    internal void ReadLegacy(ImageDataReader a)
    {
        this.penFlags = (PenFlags)a.ReadInt16();
        // The width is never below 1: a stored 0 or -5 both become 1.
        this.width = (float)Math.Max(a.ReadInt16(), (short)1);
        // Reads and discards a 16-bit value so the color that follows is read from the right
        // position.
        a.ReadInt16();
        this.color = a.ReadRgbColor();
        this.UpdateFillKind();
    }

    internal void ReadVersionTwo(ExtendedBinaryReader a)
    {
        this.level = a.ReadInt32();
        this.penFlags = (PenFlags)a.ReadInt32();
        this.width = (float)Math.Max(a.ReadInt32(), 1);
        a.ReadInt32();
        this.color = a.ReadRgbColor();
        this.UpdateFillKind();
    }

    internal void ReadExtended(ExtendedBinaryReader a)
    {
        this.level = a.ReadInt32();
        a.ReadInt32();
        // This size and the one read two fields later are kept only to read the texture bitmap
        // further on.
        int bitmapInfoSize = a.ReadInt32();
        a.ReadInt32();
        int bitsSize = a.ReadInt32();
        this.penFlags = (PenFlags)a.ReadUInt32();
        this.width = (float)Math.Max(a.ReadInt32(), 1);
        EntryFlags brushStyle = (EntryFlags)a.ReadUInt32();
        // A color is present only for solid or hatched brushes; otherwise its 4 bytes are skipped
        // to keep later fields aligned.
        if (brushStyle == EntryFlags.Solid || brushStyle == EntryFlags.Hatched)
            this.color = a.ReadRgbColor();
        else
            a.ReadInt32();
        this.hatchKind = (HatchKind)a.ReadInt32();
        // This is a bit test, so any style containing the Hatched bits picks a hatched fill; if
        // not, fillKind keeps its earlier value.
        if ((brushStyle & EntryFlags.Hatched) == EntryFlags.Hatched)
            this.fillKind = PenDescriptor.hvk.Hatched;
        // The array is read only to move the stream past it.
        a.ReadInt32Array();
        // A DIB pattern overrides any hatched choice; a 32-bit value is skipped, and the bitmap is
        // read using the two sizes saved above.
        if (brushStyle == EntryFlags.DibPattern)
        {
            this.fillKind = PenDescriptor.hvk.TextureImage;
            a.ReadInt32();
            this.textureBytes = ImageFormatDetector.ReadBitmapBytesWithPalette((System.IO.BinaryReader)a, bitmapInfoSize, bitsSize);
        }
        this.UpdateFillKind();
    }

    /// <summary>
    /// The argument is passed to the hatch brush together with this.color; the other fill kinds
    /// ignore it.
    /// </summary>
    internal PenSettings CreatePen(ArgbColor3 a)
    {
        PenSettings pen;
        switch (this.fillKind)
        {
            case PenDescriptor.hvk.None:
                return null;
            case PenDescriptor.hvk.TextureImage:
                pen = new PenSettings((Brush3)new TextureData(this.textureBytes, WrapMode2.Tile), this.width);
                break;
            case PenDescriptor.hvk.Hatched:
                pen = new PenSettings((Brush3)new HatchEntityAdapter((HatchStyle2)this.hatchKind, this.color, a), this.width);
                break;
            case PenDescriptor.hvk.KnownColor:
            default:
                pen = new PenSettings(this.color, this.width);
                break;
        }
        PenDescriptor.ApplyDashStyle(pen, this.penFlags & PenFlags.StyleMask);
        PenDescriptor.ApplyLineCap(pen, this.penFlags & PenFlags.EndCapMask);
        PenDescriptor.ApplyLineJoin(pen, this.penFlags & PenFlags.JoinMask);
        return pen;
    }

    /// <summary>
    /// Only ever sets None and never switches back, so a later change to non-Null flags leaves
    /// fillKind as it is.
    /// </summary>
    private void UpdateFillKind()
    {
        if ((this.penFlags & PenFlags.StyleMask) != PenFlags.Null)
            return;
        this.fillKind = PenDescriptor.hvk.None;
    }

    /// <summary>
    /// Unlike cap and join, an unknown dash value does not throw; it leaves the pen's dash style
    /// unchanged.
    /// </summary>
    private static void ApplyDashStyle(PenSettings a, PenFlags b)
    {
        switch (b)
        {
            case PenFlags.Solid:
                a.SetDashStyle(LineDashStyle.Solid);
                break;
            case PenFlags.Dash:
                a.SetDashStyle(LineDashStyle.Dash);
                break;
            case PenFlags.Dot:
                a.SetDashStyle(LineDashStyle.Dot);
                break;
            case PenFlags.DashDot:
                a.SetDashStyle(LineDashStyle.DashDot);
                break;
            case PenFlags.DashDotDot:
                a.SetDashStyle(LineDashStyle.DashDotDot);
                break;
        }
    }

    /// <summary>
    /// The same cap is applied to both ends of the line.
    /// </summary>
    private static void ApplyLineCap(PenSettings a, PenFlags b)
    {
        LineCap3 lineCap;
        switch (b)
        {
            case PenFlags.EndCapRound:
                lineCap = LineCap3.Round;
                break;
            case PenFlags.EndCapSquare:
                lineCap = LineCap3.Square;
                break;
            case PenFlags.EndCapFlat:
                lineCap = LineCap3.Flat;
                break;
            default:
                throw new System.InvalidOperationException(ResourceStrings2.GetString(-923688883));
        }
        a.SetStartCap(lineCap);
        a.SetEndCap(lineCap);
    }

    /// <summary>
    /// The chosen join style is passed to SetCustomEndCap; any value outside the three listed joins
    /// throws.
    /// </summary>
    private static void ApplyLineJoin(PenSettings a, PenFlags b)
    {
        switch (b)
        {
            case PenFlags.JoinRound:
                a.SetCustomEndCap(LineJoinStyle.Round);
                break;
            case PenFlags.JoinBevel:
                a.SetCustomEndCap(LineJoinStyle.Bevel);
                break;
            case PenFlags.JoinMiter:
                a.SetCustomEndCap(LineJoinStyle.Miter);
                break;
            default:
                throw new System.InvalidOperationException(ResourceStrings2.GetString(-923688911));
        }
    }

    FontFamily IConfigurable.GetConfig() => FontFamily.PEN;

    public int GetLevel() => this.level;

    public void SetLevel(int a) => this.level = a;

    internal void SetPenFlags(PenFlags a)
    {
        this.penFlags = a;
        this.UpdateFillKind();
    }

    /// <summary>
    /// Changes only the color; fillKind and the flags stay as they are.
    /// </summary>
    internal void SetBrushStyle(ArgbColor3 a)
    {
        this.color = a;
    }
}
