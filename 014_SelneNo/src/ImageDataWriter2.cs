/*
 * Collects PostScript-style content in a private buffer through a PostScriptWriter, which every
 * Write helper forwards to, and later writes it out as one framed block. WriteTo emits the entry
 * and block markers, calls the overridable WriteContent, and may insert a compression filter
 * chosen by CreateCompressor. It then copies the whole buffer through the encoding and filter
 * streams and records in a header element how many bytes that produced. Dispose releases the
 * buffer, so it has to come after WriteTo.
 */
using System;
using System.Drawing;
using System.IO;

/// <summary>
/// Represents base class of Eps code block.
/// </summary>
internal class ImageDataWriter2 : ContentBlock, IDisposable
{
    private Stream buffer;
    protected readonly PostScriptWriter writer;
    private IntValueElement header;

    public ImageDataWriter2(RenderContext3 context) : base(context)
    {
        buffer = new TempFileStream2();
        writer = new PostScriptWriter(buffer);
    }

    public ImageDataWriter2(RenderContext3 context, long capacity) : base(context)
    {
        buffer = StreamUtils.CreateStream(capacity, true);
        writer = new PostScriptWriter(buffer);
    }

    internal Stream GetBuffer() => buffer;

    internal PostScriptWriter GetWriter() => writer;

    internal void WriteText(string text) => writer.Write(text);

    public void WriteKey(string key) => writer.WriteStatement(key);

    internal void WriteKeyValue(string key, string value) => writer.WriteStatement(key, value);

    internal void WriteKeyValues(string key, string value1, string value2) => writer.WriteStatement(key, value1, value2);

    internal void WriteLabel(string label) => writer.WriteLine(label);

    internal void WriteLabelValue(string label, string value)
    {
        writer.Write(label, value);
        writer.WriteNewLine();
    }

    internal void WriteLabelValues(string label, string value1, string value2)
    {
        writer.Write(label, value1, value2);
        writer.WriteNewLine();
    }

    internal void WriteBytes(byte[] data, int offset, int count) => writer.Write(data, offset, count);

    internal void WriteByte(byte value) => writer.WriteByte(value);

    internal void WritePoint(PointF point)
    {
        writer.Write(point.X);
        writer.WriteNewLine();
        writer.Write(point.Y);
    }

    internal void WriteFloats(float[] values) => writer.WriteFloatArray(values);

    internal void WriteNamedValue(Transform2D matrix, string name)
    {
        writer.WriteMatrix(matrix);
        writer.WriteNewLine();
        writer.Write(name);
        writer.WriteNewLine();
    }

    internal void WriteAscii(string text) => writer.WriteEscaped(text);

    public void WriteInt(int value) => writer.WriteUnicodeChar(value);

    [PortingFlag(true)]
    internal virtual void WriteContent(IndexTableWriter output)
    {
    }

    public override void WriteTo(IndexTableWriter output)
    {
        output.WriteEntry(this);
        output.WriteBeginBlock();

        // header
        header = new IntValueElement(ayyc);
        WriteContent(output);
        output.WriteEntry(StringTable.GetString(1522556525), header.ayyh());

        // data block
        var filter = CreateCompressor();
        if (filter != null)
        {
            filter.rcb(output);
        }

        output.WriteEndBlock();

        output.WriteStatement(StringTable.GetString(1522933020));
        var os = output.GetStream();

        // The encoding stream from ayyk wraps the output stream first and the filter wraps that,
        // so buffered bytes pass through the filter before the encoder.
        var encodeOs = ayyk();
        if (encodeOs != null)
        {
            os = encodeOs.CreateCompressionStream(os);
        }

        if (filter != null)
        {
            os = filter.rca(os);
        }

        // The byte count is the growth of os.Length across the copy: 1000 before and 1350 after
        // gives 350.
        var oldPos = os.Length;
        if (os is StreamEncoder encoder)
        {
            // Writing left the buffer positioned at its end, so it is rewound before being read.
            buffer.Position = 0;
            encoder.oH6Jdn8VTnYv3LEaN2k3yxkrwgoC0(buffer);
        }
        else
        {
            buffer.Position = 0;
            StreamUtils.CopyStream(buffer, os);
        }

        var diff = os.Length - oldPos;

        output.WriteStatementEnd();
        output.Write(StringTable.GetString(1522551143));

        // DEF
        output.WriteFooter();
        // The count is cast to int and set only now, after the footer; Accept then writes the
        // header element to the output.
        header.SetValue((int)diff);
        header.Accept(output);

        // post
        if (!Equals(os, output.GetStream()))
        {
            os.Dispose();
        }
    }

    /// <summary>
    /// Returns null, meaning no filter, when the ayyc flag is set, when fewer than 200 bytes were
    /// buffered, or for gray images; RGB, CMYK and indexed modes each get their own filter type.
    /// </summary>
    internal virtual FormatBase CreateCompressor()
    {
        if (ayyc.IsFlagSet())
        {
            return null;
        }

        // compress only streams of 200 bytes or more
        if (buffer.Length < 200)
        {
            return null;
        }

        switch (ayyc.GetOptions().djqi())
        {
            case ImageMode.ImageRgb:
                return new WrappingStreamFilter();

            case ImageMode.ImageCmyk:
                return new FlateFilter();

            case ImageMode.ImageGray:
                return null;

            case ImageMode.ImageIndexed:
                return new DeflateFormat();
        }

        throw new InvalidOperationException("This is un-reacheable code, asym and hell freezes over.");
    }

    protected IntValueElement GetHeader() => header;

    public virtual void Dispose()
    {
        if (buffer != null)
        {
            buffer.Dispose();
            buffer = null;
        }
    }
}
