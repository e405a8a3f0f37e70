/*
 * Writes an object whose body is the bytes of a caller-supplied memory stream. Its header holds
 * fixed entries, the bounds, an optional render transform and provider info. Callers set the
 * content stream, bounds and transform through the accessors before calling Write, which queues
 * the stream's bytes and then calls the base writer.
 */
using System.Drawing;
using System.IO;

internal sealed class TransformedContentWriter : XObjectKindProvider
{
    private MemoryStream contentStream;
    private TransformMatrix renderTransform;
    /// <summary>
    /// Starts as RectangleF.Empty and is written like that if SetBounds is never called.
    /// </summary>
    private RectangleF bounds = RectangleF.Empty;

    public TransformedContentWriter(RenderContext2 context) : base(context)
    {
    }

    internal override void SerializeHeader(IndexWriter writer)
    {
        base.SerializeHeader(writer);
        writer.WriteEntry(StringDecoder.DecodeString(312833292), StringDecoder.DecodeString(312835671));
        writer.WriteEntry(StringDecoder.DecodeString(312833024), StringDecoder.DecodeString(312835686));
        writer.WriteEntry(StringDecoder.DecodeString(312835706), 1);
        writer.WriteEntry(StringDecoder.DecodeString(312835594), this.bounds);
        // The transform entry appears only when a transform has been set.
        if (this.renderTransform != null)
        {
            writer.WriteEntry(StringDecoder.DecodeString(312835614), this.renderTransform);
        }

        InfoProvider.GetInstance().WriteInfo(writer, StringDecoder.DecodeString(312835600));
    }

    public override void Write(IndexWriter writer)
    {
        // GetBuffer returns the whole internal buffer, which can be longer than the data, so
        // Length limits the copy. The stream must be set before Write.
        this.WriteBytes(this.contentStream.GetBuffer(), 0, (int)this.contentStream.Length);
        base.Write(writer);
    }

    internal RectangleF GetBounds()
    {
        return this.bounds;
    }

    internal void SetBounds(RectangleF value)
    {
        this.bounds = value;
    }

    internal TransformMatrix GetRenderTransform()
    {
        return this.renderTransform;
    }

    internal void SetRenderTransform(TransformMatrix value)
    {
        this.renderTransform = value;
    }

    internal MemoryStream GetContentStream()
    {
        return this.contentStream;
    }

    internal void SetContentStream(MemoryStream value)
    {
        this.contentStream = value;
    }
}
