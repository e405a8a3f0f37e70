/*
 * An XObject record whose attributes are written as named values: several fixed entries, a form
 * type of 1, the bounds, an optional matrix and a factory entry. Its content comes from a
 * MemoryStream that callers fill through SetBuffer before writing.
 */
using System.Drawing;
using System.IO;

internal sealed class ResourceBlock3 : XObjectRecord
{
    private MemoryStream buffer;
    private AffineMatrix2 matrix;
    private RectangleF bounds = RectangleF.Empty;

    public ResourceBlock3(RenderContext3 context) : base(context)
    {
    }

    internal override void WriteAttributes(ImageResourceWriter writer)
    {
        // Base attributes come first, then this record's entries in a fixed order.
        base.WriteAttributes(writer);
        writer.WriteNamedValue(StringTable.DecodeString(2109726219), StringTable.DecodeString(2109713332));
        writer.WriteNamedValue(StringTable.DecodeString(2109725962), StringTable.DecodeString(2109713319));
        writer.WriteNamedInt(StringTable.DecodeString(2109713363), 1);
        writer.WriteNamedRectangle(StringTable.DecodeString(2109713347), bounds);
        // The matrix entry is written only when a matrix has been set.
        if (matrix != null)
        {
            writer.WriteNamedMatrix(StringTable.DecodeString(2109713359), matrix);
        }
        // The writer is cast to PdfWriter here, so a writer of any other type throws
        // InvalidCastException.
        ComponentFactory.GetInstance().WriteEntry((PdfWriter)writer, StringTable.DecodeString(2109713401));
    }

    public override void WriteContent(ImageResourceWriter writer)
    {
        // GetBuffer returns the whole backing array, which can be longer than the data, so the
        // length bounds what is passed on. Buffer must be set first.
        SetData(buffer.GetBuffer(), 0, (int)buffer.Length);
        base.WriteContent(writer);
    }

    internal RectangleF GetBounds()
    {
        return bounds;
    }

    internal void SetBounds(RectangleF value)
    {
        bounds = value;
    }

    internal AffineMatrix2 GetStyle()
    {
        return matrix;
    }

    internal void SetStyle(AffineMatrix2 value)
    {
        matrix = value;
    }

    internal MemoryStream GetBuffer()
    {
        return buffer;
    }

    internal void SetBuffer(MemoryStream value)
    {
        buffer = value;
    }
}
