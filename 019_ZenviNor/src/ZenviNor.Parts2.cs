/*
 * Reads one record from a BinaryReader field by field, and renders a canvas once into a cached
 * bitmap texture placed inside a border.
 */
using System.IO;

internal struct BinaryRecord3 : RecordBase6
{
    private FlaggedRecord page;
    public SectionHeader descriptor;
    public uint length;
    public uint offset;
    public PairRecord2 version;
    public Matrix3x3 flags;
    public Point3D4 position;
    public string text;
    public string altText;
    public ColorTable2[] children;

    public FlaggedRecord GetPage()
    {
        return page;
    }

    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }

    /// <summary>
    /// Fields are read in stream order: page, descriptor, two little-endian uint values, version,
    /// the flags matrix and position, then the child records, which are read with the page just
    /// obtained. text and altText come from lookups among the children, not from the stream. As a
    /// struct method it fills the instance it runs on and returns a copy, which lets
    /// default(...).ReadFrom(reader) serve as an expression.
    /// </summary>
    public BinaryRecord3 ReadFrom(BinaryReader reader)
    {
        SetPage(default(FlaggedRecord).ReadFrom(reader));
        descriptor = default(SectionHeader).Read(reader);
        length = reader.ReadUInt32();
        offset = reader.ReadUInt32();
        version = default(PairRecord2).Read(reader);
        flags = default(Matrix3x3).ReadMatrix(reader);
        position = default(Point3D4).ReadFrom(reader);
        children = RecordReader7.ReadRecords(reader, GetPage(), false);
        text = RecordReader7.FindValue(children, NameKey2.Text);
        altText = RecordReader7.FindValue(children, NameKey2.AltText);
        return this;
    }
}

internal sealed class ShapeRenderer3 : PlacedElement
{
    private readonly Canvas2 canvas;
    private BitmapTexture texture;

    public ShapeRenderer3(Canvas2 canvas, Color4 border)
    {
        this.canvas = canvas;
        SetBorder(border);
    }

    /// <summary>
    /// Canvas size plus border: the width adds the green and blue components, the height the red
    /// and alpha. Example: a 100 by 50 canvas with border red 2, green 3, blue 4 and alpha 5 gives
    /// 107 by 57.
    /// </summary>
    public override FloatPoint GetPadding()
    {
        PixelPoint size = canvas.GetSize();
        Color4 border = GetBorder();
        float width = size.GetX() + border.GetGreen() + border.GetBlue();
        float height = size.GetY() + border.GetRed() + border.GetAlpha();
        return new FloatPoint(width, height);
    }

    public override NodeBase5[] GetItems()
    {
        return new NodeBase5[] { GetMesh() };
    }

    public BitmapTexture GetMesh()
    {
        // The texture is built on the first call and then cached, so later canvas changes are not
        // reflected.
        if (texture == null)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                canvas.Write6(stream, canvas.GetUnit());
                stream.Flush();
                Offset2D position = GetPosition();
                Color4 border = GetBorder();
                // The bitmap sits at the position shifted by the green and red border components,
                // the first ones GetPadding adds to width and height.
                Offset2D origin = new Offset2D(position.GetX() + border.GetGreen(), position.GetY() + border.GetRed());
                // ToArray copies only the written data.
                texture = new BitmapTexture((Vector3D2)origin, (FloatPoint)canvas.GetSize(), stream.ToArray());
            }
        }
        return texture;
    }
}
