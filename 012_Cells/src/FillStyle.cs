/*
 * Collects the settings of one fill (brush kind, colours, hatch pattern, picture and wrap mode)
 * from several record layouts and turns them into a GDI+ brush. A reader method is called first.
 * The BinaryRecordReader2 methods read 16-bit fields or take the rest of the stream as an image,
 * while the PaletteStream methods read 32-bit fields preceded by a flags word. CreateBrush then
 * builds a brush from whatever state the last read left and keeps it in a field. Before any read,
 * the fill is solid white.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography;

internal sealed class FillStyle : IRotationSource
{
    /// <summary>
    /// Raw flag word from the PaletteStream records. GetFlags returns it and SetRotation overwrites
    /// it.
    /// </summary>
    private uint flags;
    private BrushKind brushType;
    private Color foreColor;
    private Color backColor;
    private HatchKind hatchStyle;
    private Brush brush;
    private Image image;
    private WrapMode wrapMode;
    internal FillStyle()
    {
        this.brushType = BrushKind.Solid;
        this.foreColor = Color.White;
        // Hatched brushes use this as their background. No reader sets it, so it stays Color.Empty
        // unless SetBackColor is called.
        this.backColor = Color.Empty;
        this.hatchStyle = HatchKind.Horizontal;
    }
    internal void ReadBrushHeader(BinaryRecordReader2 reader)
    {
        this.brushType = (BrushKind)reader.ReadInt16();
        this.foreColor = reader.ReadColor();
        this.hatchStyle = (HatchKind)reader.ReadInt16();
    }
    internal void ReadBitmapBrush(BinaryRecordReader2 reader)
    {
        this.brushType = BrushKind.Picture;
        this.wrapMode = WrapMode.Tile;
        // A stream that yields an image other than a Bitmap leaves image null, so CreateBrush then
        // returns null.
        this.image = System.Drawing.Image.FromStream(reader.BaseStream) as Bitmap;
    }
    internal void ReadRawBrush(BinaryRecordReader2 reader)
    {
        this.brushType = BrushKind.Picture;
        this.wrapMode = WrapMode.Tile;
        // Everything from the current position to the end of the stream is taken as bitmap data.
        int length = (int)(reader.BaseStream.Length - reader.BaseStream.Position);
        this.image = ImageUtilities.LoadBitmap(reader, length);
    }
    internal void ReadBrushInfo(PaletteStream reader)
    {
        this.flags = reader.ReadUInt32();
        this.brushType = (BrushKind)reader.ReadUInt32();
        this.foreColor = reader.ReadColor();
        this.hatchStyle = (HatchKind)reader.ReadInt32();
    }

    internal void ReadPictureBrush(PaletteStream reader)
    {
        this.flags = reader.ReadUInt32();
        this.brushType = BrushKind.Picture;
        this.wrapMode = WrapMode.Tile;
        // Two of the five words are read only to advance the position.
        reader.ReadInt32();
        int offset = reader.ReadInt32();
        int size = reader.ReadInt32();
        reader.ReadInt32();
        int bitsSize = reader.ReadInt32();
        // After the flags and five ints, the reader sits 24 bytes past the start of the flags.
        // Moving back 32 therefore makes offset count from 8 bytes before the flags. For offset
        // 40, the position ends 8 bytes after the last int read.
        try
        {
            reader.BaseStream.Position = reader.BaseStream.Position - 16 - 16 + offset;
            this.image = ImageUtilities.TryLoadBitmap(reader, size, bitsSize);
        }
        catch
        {
        }
    }
    internal Brush CreateBrush(Matrix transform)
    {
        switch (this.brushType)
        {
            // The Null kind returns at once and leaves the stored brush untouched.
            case BrushKind.Null:
                {
                    return null;
                }

            case BrushKind.Solid:
                {
                    this.brush = new SolidBrush(this.foreColor);
                    break;
                }

            case BrushKind.Hatched:
                {
                    this.brush = new GradientCapableBrush((System.Drawing.Drawing2D.HatchStyle)this.hatchStyle, this.foreColor, this.backColor);
                    break;
                }

            case BrushKind.Picture:
                {
                    // A picture fill with no image gives no brush.
                    if (this.image == null)
                        return null;
                    this.brush = new TextureBrush(this.image);
                    (this.brush as TextureBrush).Transform = transform;
                    (this.brush as TextureBrush).WrapMode = this.wrapMode;
                    break;
                }

        }
        // Kinds not matched above fall through and return the brush stored by an earlier call, or
        // null if there is none.
        return this.brush;
    }
    ItemKind6 IRotationSource.GetRotation()
    {
        return ItemKind6.Brush;
    }
    public uint GetFlags()
    {
        return this.flags;
    }
    public void SetRotation(uint value)
    {
        this.flags = value;
    }
    internal BrushKind BrushType()
    {
        return this.brushType;
    }
    internal void SetBrushType(BrushKind value)
    {
        this.brushType = value;
    }
    internal Color ForeColor()
    {
        return this.foreColor;
    }
    internal void SetForeColor(Color value)
    {
        this.foreColor = value;
    }
    internal Color BackColor()
    {
        return this.backColor;
    }
    internal void SetBackColor(Color value)
    {
        this.backColor = value;
    }
    internal HatchKind HatchStyle()
    {
        return this.hatchStyle;
    }
    internal void SetHatchStyle(HatchKind value)
    {
        this.hatchStyle = value;
    }
}
