/*
 * Collects content bytes in a memory buffer through a PdfWriter and later emits them as a PDF
 * stream object. WriteBody(PdfWriter) writes the dictionary with /Length as an indirect reference
 * and may pick a compression filter. It then pushes the buffer through any wrapper and filter and
 * sets the length from the bytes written. The buffer is reset afterwards, so each batch of content
 * is emitted once.
 */
using System.Drawing;
using System.IO;

internal class ContentStreamWriter3 : PdfIndirectObject
{
    private MemoryStream buffer;
    private PdfWriter writer;
    private PdfLengthObject length;

    public ContentStreamWriter3(FormFieldContext context)
        : base(context)
    {
        this.ResetBuffers();
    }

    /// <summary>
    /// Replaces the buffer and its writer together, so later writes never reach the old buffer. It
    /// is called on construction and after every WriteBody attempt.
    /// </summary>
    protected void ResetBuffers()
    {
        this.buffer = new MemoryStream();
        this.writer = new PdfWriter(this.buffer);
    }

    internal Stream GetBuffer()
    {
        return this.buffer;
    }

    internal PdfWriter GetWriter()
    {
        return this.writer;
    }

    internal void Write(string val)
    {
        this.writer.Write(val);
    }

    public void WriteLine(string val)
    {
        this.writer.WriteLine(val);
    }

    internal void Write(string op, string val)
    {
        this.writer.WriteToken(op, val);
    }

    internal void Write(string op, string val, string val2)
    {
        this.writer.WriteToken(op, val, val2);
    }

    internal void WriteName(string name)
    {
        this.writer.WriteToken(name);
    }

    internal void WriteLine(string op, string val)
    {
        this.writer.Write(op, val);
        this.writer.WriteSeparator();
    }

    internal void WriteLine(string op, string val, string val2)
    {
        this.writer.Write(op, val, val2);
        this.writer.WriteSeparator();
    }

    internal void Write(byte[] valueBytes)
    {
        this.Write(valueBytes, 0, valueBytes.Length);
    }

    internal void Write(byte[] valueBytes, int index, int count)
    {
        this.writer.Write(valueBytes, index, count);
    }

    internal void Write(byte value)
    {
        this.writer.Write(value);
    }

    internal void Write(int value)
    {
        this.writer.Write(value);
    }

    internal void WritePoint(PointF point)
    {
        this.writer.Write(point.X);
        this.writer.WriteSeparator();
        this.writer.Write(point.Y);
    }

    internal void Write(float[] values)
    {
        this.writer.Write(values);
    }

    internal void WriteReference(TransformMatrix matrix, string op)
    {
        this.writer.Write(matrix);
        this.writer.WriteSeparator();
        this.writer.Write(op);
        this.writer.WriteSeparator();
    }

    public void WriteLine(int value)
    {
        this.writer.WriteToken(value);
    }

    [MarkerAttribute2(true)]
    internal virtual void WriteDictionaryEntries(PdfWriter pdfWriter)
    {
    }

    [MarkerAttribute2(true)]
    protected virtual void OnBeforeWrite()
    {
    }

    protected override void WriteBody(PdfWriter pdfWriter)
    {
        StreamFilter filter = null;
        Stream stream = null;
        try
        {
            // Runs before anything is emitted so subclasses can finish their content, since the
            // filter choice below depends on the buffer length.
            this.OnBeforeWrite();
            pdfWriter.BeginDictionary();
            // Created before the subclass entries so GetLengthTracker returns it during
            // WriteDictionaryEntries. Its value is known only after the data is written, which is
            // why /Length holds a reference.
            this.length = new PdfLengthObject(this.GetOwner());
            this.WriteDictionaryEntries(pdfWriter);
            pdfWriter.WriteLine("/Length", this.length.ReferenceString());
            filter = this.CreateCompressionFilter();
            if (filter != null)
            {
                filter.WriteDictionaryEntries(pdfWriter);
            }
            pdfWriter.EndDictionary();
            pdfWriter.WriteLine("stream");

            stream = pdfWriter.OpenStream();
            ByteStreamFactory factory = this.ResolveObject();
            if (factory != null)
            {
                stream = factory.WrapStream(stream);
            }
            // The filter wraps the already wrapped stream, so bytes are encoded first and then
            // pass through the factory's wrapper.
            if (filter != null)
            {
                stream = filter.Encode(stream);
            }

            // The length is the before/after difference on the outermost stream. Only
            // buffer.Length bytes are copied because GetBuffer returns the whole backing array,
            // which can be longer than the data.
            long before = stream.Length;
            stream.Write(this.buffer.GetBuffer(), 0, (int)this.buffer.Length);
            this.length.SetValue((int)(stream.Length - before));
            pdfWriter.EndStream();
            pdfWriter.Write("endstream");
        }
        finally
        {
            // Runs even when writing throws, so the content is discarded either way.
            this.ResetBuffers();
        }
    }

    /// <summary>
    /// Needs WriteBody(PdfWriter) to have run first, because the length field is assigned only
    /// there.
    /// </summary>
    protected override void WriteBody(FontStream fontStream)
    {
        this.length.WriteTo(fontStream);
    }

    internal virtual StreamFilter CreateCompressionFilter()
    {
        // A 150-byte buffer gets no filter and no filter entries in the dictionary. At 200 bytes
        // or more, the owner's parent compression setting decides.
        if (this.buffer.Length < 200L)
        {
            return null;
        }

        switch (this.GetOwner().Parent().GetTextCompression())
        {
            case TextCompression.Flate:
                return new FlateDecodeFilter();
            case TextCompression.Ascii85:
                return new Ascii85Filter();
            case TextCompression.None:
                return null;
            case TextCompression.RunLength:
                return new RunLengthFilter();
        }
        throw new System.InvalidOperationException("Unknown text compression filter type.");
    }

    protected PdfLengthObject GetLengthTracker()
    {
        return this.length;
    }
}
