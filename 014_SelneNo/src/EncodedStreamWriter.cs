/*
 * Collects content in its own stream through write helpers that forward to an ActionTarget, then
 * on Write emits that content as an entry into an IndexWriter. Write lets SerializeHeader add
 * header entries and writes a length reference before the size is known. It may pick a filter,
 * then copies the buffered bytes through encryptor and filter wrappers into the writer's stream.
 * Finally it measures how many bytes actually landed and stores that count in the length element.
 * Write must come before Dispose, which releases the buffer.
 */
using System;
using System.Drawing;
using System.IO;

internal class EncodedStreamWriter : ContentNodeBase, IDisposable
{
    private Stream content;
    protected readonly ActionTarget target;
    /// <summary>
    /// Created anew by each Write call and null before the first one; GetSection hands it to
    /// subclasses.
    /// </summary>
    private CounterElement? lengthElement;

    public EncodedStreamWriter(RenderContext2 display)
        : base(display)
    {
        content = new ByteBuffer2();
        target = new ActionTarget(content);
    }

    public EncodedStreamWriter(RenderContext2 display, long length)
        : base(display)
    {
        content = StreamHelpers.CreateStream(length, true);
        target = new ActionTarget(content);
    }

    internal Stream GetStream()
    {
        return content;
    }

    internal ActionTarget GetWriter()
    {
        return target;
    }

    internal void WriteString(string value)
    {
        target.bfek(value);
    }

    public void WriteName(string name)
    {
        target.bfen(name);
    }

    internal void WriteNameValue(string name, string value)
    {
        target.bfen(name, value);
    }

    internal void WriteNameValueFormat(string name, string value, string format)
    {
        target.bfen(name, value, format);
    }

    internal void WriteLine(string line)
    {
        target.bfel(line);
    }

    internal void WriteLineValue(string line, string value)
    {
        target.bfek(line, value);
        target.bfem();
    }

    internal void WriteLineValueFormat(string line, string value, string format)
    {
        target.bfek(line, value, format);
        target.bfem();
    }

    internal void WriteBytes(byte[] buffer, int offset, int count)
    {
        target.bfek(buffer, offset, count);
    }

    internal void WriteByte(byte value)
    {
        target.bfej(value);
    }

    internal void WritePoint(PointF point)
    {
        target.bfek(point.X);
        target.bfem();
        target.bfek(point.Y);
    }

    internal void WriteFloats(float[] values)
    {
        target.bfey(values);
    }

    internal void WriteObject(TransformMatrix matrix, string suffix)
    {
        target.bffa(matrix);
        target.bfem();
        target.bfek(suffix);
        target.bfem();
    }

    internal void WriteText(string text)
    {
        target.bfev(text);
    }

    public void WriteInt(int value)
    {
        target.bfew(value);
    }

    /// <summary>
    /// Empty hook that Write calls after lengthElement exists and before the length entry, so
    /// overrides can add header entries and use GetSection.
    /// </summary>
    [PortingHint(true)]
    internal virtual void SerializeHeader(IndexWriter writer)
    {
    }

    public override void Write(IndexWriter writer)
    {
        writer.WriteEntry(this);
        writer.bfeo();
        lengthElement = new CounterElement(cons);
        SerializeHeader(writer);
        // Only the element's index is written here; its number is set at the end, once the copied
        // size is known.
        writer.bfeq(StringDecoder.DecodeString(312834567), lengthElement.DescribeIndex());
        StreamFilter2? filter = CreateFilter();
        if (filter != null)
        {
            filter.Configure(writer);
        }

        writer.bfep();
        writer.bfen(StringDecoder.DecodeString(312690886));
        // The encryptor's stream is built on the writer's stream and the filter's stream on top of
        // that, so content is written into the outermost wrapper.
        Stream stream = writer.bfeh();
        KeyedEncryptor encryptor = GetHandle();
        if (encryptor != null)
        {
            stream = encryptor.bmic(stream);
        }

        if (filter != null)
        {
            stream = filter.__n90f856f23a34c56beaa4f1d2(stream);
        }

        long length = writer.bfeh().Length;
        if (stream is WriteOnlyStream writeOnly)
        {
            // Rewinding is needed because the write helpers can leave the buffer positioned at its
            // end.
            content.Position = 0L;
            writeOnly.CopyFrom(content);
        }
        else
        {
            content.Position = 0L;
            StreamHelpers.CopyStream(content, stream);
        }

        // Only the wrappers made here are disposed. The writer's own stream stays open.
        // Disposing them first writes out any bytes they still hold, so the count is complete.
        if (stream != writer.bfeh())
        {
            stream.Dispose();
        }

        // This is the number of bytes the copy added: if the writer stream grew from 1000 to 1350
        // bytes, the counter is set to 350.
        long num = writer.bfeh().Length - length;
        writer.bfen();
        writer.bfek(StringDecoder.DecodeString(312806678));
        writer.WriteFooter();
        lengthElement.SetCounter((int)num);
        lengthElement.Write(writer);
    }

    /// <summary>
    /// There is no filter when cons.anpi() is true or the buffer is shorter than 200 bytes, so a
    /// 150-byte buffer is copied as is. Otherwise cons.anoz().anqk() picks one: Unknown gives none
    /// and any unlisted value throws.
    /// </summary>
    internal virtual StreamFilter2? CreateFilter()
    {
        if (cons.anpi())
        {
            return null;
        }

        if (content.Length < 200)
        {
            return null;
        }

        return cons.anoz().anqk() switch
        {
            bvs.sRGB => new StreamFilterFactory(), 
            bvs.PdfImage => new PredictorStreamOptions(), 
            bvs.Unknown => null, 
            bvs.Gray => new StreamFilter(), 
            _ => throw new InvalidOperationException(StringDecoder.DecodeString(312806694)), 
        };
    }

    protected CounterElement GetSection()
    {
        return lengthElement;
    }

    /// <inheritdoc />
    public virtual void Dispose()
    {
        // Nulling content makes a second call do nothing; GetStream returns null afterwards.
        if (content is not null)
        {
            content.Dispose();
            content = null;
        }
    }
}
