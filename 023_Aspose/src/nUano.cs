/*
 * Converts binary drawing records to and from simpler shapes: one maps an image header onto an
 * integer rectangle, one reads a page header's code and optional level from a stream, and one
 * writes six header fields. A struct records where a drawing context is placed. The reader and
 * writer depend on field order, which must match the stream.
 */
#pragma warning disable 1591
using System;
using System.IO;

internal sealed class BoundsToRectangle : BoundsConverter
{
    internal override IntRect2 ToRectangle(RecordBase4 record, global::System.Drawing.Graphics graphics, DrawOptions options)
    {
        var header = (ImageHeader2)record;
        // The rectangle takes flags, bottom, right and top in that order, each cast to int.
        return new IntRect2((int)header.GetFlags(), (int)header.GetBottom(), (int)header.GetRight(), (int)header.GetTop());
    }
}

internal sealed class HeaderReader6 : HeaderReaderBase
{
    internal override bool ReadHeader(ref RecordBase4 header, global::System.IO.Stream stream)
    {
        var pageHeader = new PageHeader(header);
        var reader = new global::System.IO.BinaryReader(stream);
        pageHeader.SetCode(reader.ReadUInt16());
        // The 16-bit level is read only when lsz() exceeds 4; otherwise just the code is consumed.
        if (pageHeader.lsz() > 4)
        {
          pageHeader.SetLevel(reader.ReadInt16());
        }
    
        // The caller's record is replaced through ref, and the method always returns true.
        header = pageHeader;
        return true;
    }
}

internal sealed class RecordWriter7 : PixelWriterBase
{
    internal override void WriteRecord(global::System.IO.BinaryWriter writer, Record4 record)
    {
        var data = (HeaderData)record;
        writer.Write(data.d());
        writer.Write(data.v());
        writer.Write(data.jdj());
        writer.Write(data.jdk());
        writer.Write(data.c());
        writer.Write(data.t());
    }
}

internal struct LayoutSlot
{
    private readonly DrawingContext context;
    private readonly FloatRect box;
    private readonly float offset;
    private readonly Nullable<Anchor> anchor;

    public LayoutSlot(DrawingContext context, float x, float y, float offset, Nullable<Anchor> anchor)
    {
        this.context = context;
        // Right and bottom add context.t() and context.n() to x and y; for example, x=10 and t()=5
        // give right=15.
        this.box = new FloatRect()
            {
                left = x,
                top = y,
                right = x + context.t(),
                bottom = y + context.n(),
            };
        this.offset = offset;
        this.anchor = anchor;
    }

    public DrawingContext Item() => this.context;

    public FloatRect Box() => this.box;

    public float Offset() => this.offset;

    public Nullable<Anchor> Anchor() => this.anchor;
}
#pragma warning restore 1591
