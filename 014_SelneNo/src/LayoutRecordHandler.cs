/*
 * Writes a layout record into an IndexWriter. It writes the handle and the entry itself, then
 * keyed fields between bfeo and bfep, including the bounds and the index descriptions of the
 * layout entry and the renderer. A footer follows, and the nested layout entry writes its own
 * output last.
 */
using System.Collections;

internal sealed class LayoutRecordHandler : ContentNodeBase, IProcessor
{
    private readonly ImageRecordEntry layout;

    private readonly System.Drawing.RectangleF bounds = System.Drawing.RectangleF.Empty;

    private readonly PageRenderer4 renderer;

    internal LayoutRecordHandler(RenderContext2 context, System.Drawing.RectangleF bounds, PageRenderer4 renderer)
        : base(context)
    {
        this.bounds = bounds;
        layout = new ImageRecordEntry(context);
        this.renderer = renderer;
    }

    internal ImageRecordEntry GetLayout()
    {
        return layout;
    }

    /// <summary>
    /// The interface call ignores both dictionaries and forwards to Write.
    /// </summary>
    void IProcessor.__na9d9658ca05df0a2f79874e5(IndexWriter writer, IDictionary first, IDictionary second)
    {
        Write(writer);
    }

    public override void Write(IndexWriter writer)
    {
        writer.bffb(GetHandle());
        writer.WriteEntry(this);
        writer.bfeo();
        writer.bfeq(StringDecoder.DecodeString(312833292), StringDecoder.DecodeString(312833039));
        writer.bfeq(StringDecoder.DecodeString(312833024), StringDecoder.DecodeString(312833043));
        writer.bfeq(StringDecoder.DecodeString(312833082), StringDecoder.DecodeString(312835297));
        writer.bfeq(StringDecoder.DecodeString(312833212), StringDecoder.DecodeString(312806371));
        writer.bfeq(StringDecoder.DecodeString(312833072), 132);
        writer.bfeq(StringDecoder.DecodeString(312833993), bounds);
        writer.bfeq(StringDecoder.DecodeString(312833673), layout.DescribeIndex());
        writer.bfeq(StringDecoder.DecodeString(312833061), renderer.DescribeIndex());
        writer.bfes(StringDecoder.DecodeString(312834003), StringDecoder.DecodeString(312806390));
        writer.bfep();
        writer.WriteFooter();
        // The layout entry is written after the footer, so its output follows this record rather
        // than appearing inside the field block.
        layout.Write(writer);
    }
}
