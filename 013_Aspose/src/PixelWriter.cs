/*
 * A base for objects that put pixel samples onto a drawing target. Subclasses implement the three
 * abstract writes, and the virtual helpers build on those. Create chooses the concrete writer from
 * the target's runtime type. A BitmapImage gets a span-filling writer when the RecordWriter
 * supplies a span writer. The Enabled pair holds a flag that starts true.
 */
using System;

internal abstract class PixelWriter
{
    private bool enabled = true;

    public abstract void WriteSample(int x, int y, int value);

    public abstract void WriteRow(int x, int y, byte[] data, short[] runs);

    public abstract void WriteSampleByte(int x, int y, int value, byte alpha);

    protected PixelWriter()
    {
    }

    public virtual bool Enabled()
    {
        return enabled;
    }

    public virtual void Enabled(bool value)
    {
        enabled = value;
    }

    public static PixelWriter Create(Document2 target, AffineTransform transform, RecordWriter writer)
    {
        // A null transform is replaced by a new AffineTransform, so the span context always
        // receives one.
        if (transform == null)
        {
            transform = new AffineTransform();
        }

        if (target is bUB)
        {
            return new BUB((bUB)target, writer);
        }

        if (target is BitmapImage)
        {
            SpanWriter spanWriter = writer.jhj();
            ImageAttributeRecord attributes = writer.jhk();
            // When attributes are present they wrap the span writer. A span writer that yields no
            // filler for the context causes NotImplementedException. Without a span writer, gUB is
            // used instead.
            if (spanWriter != null)
            {
                if (attributes != null)
                {
                    spanWriter = new jUz(spanWriter, attributes);
                }

                var context = new SpanWriter.v(target, writer, transform);
                SpanWriter.akc filler = spanWriter.d(context);
                if (filler == null)
                {
                    throw new NotImplementedException();
                }

                return new AlphaSpanFiller((BitmapImage)target, writer, filler);
            }

            return new gUB((BitmapImage)target, writer);
        }

        if (target is PaddedPixelBuffer)
        {
            return new lU2((PaddedPixelBuffer)target, writer);
        }

        // A target of any other type is rejected.
        throw new ArgumentException(StringTable.d(2013503463));
    }

    public virtual void WriteRepeated(int x, int y, int value, int count)
    {
        while ((--count) >= 0)
        {
            WriteSample(x, y++, value);
        }
    }

    public virtual void WriteBlock(int x, int y, int count, int value, byte startAlpha, byte endAlpha)
    {
        WriteSampleByte(x++, y, value, startAlpha);
        if (count > 0)
        {
            WriteRepeated(x, y, count, value);
            x += count;
        }

        WriteSampleByte(x, y, value, endAlpha);
    }

    public virtual void WriteRows(tUn source, ref BoundsRecord bounds)
    {
        // runs has one more entry than row. Every entry is 1 except the last, which stays 0 and
        // ends a walk such as CountRun.
        var runs = new short[bounds.d() + 1];
        var row = new byte[runs.Length - 1];
        for (int i = 0; i < runs.Length - 1; i++)
        {
            runs[i] = 1;
        }

        var remaining = bounds.v();
        var y = bounds.bnz;

        while ((--remaining) >= 0)
        {
            // Each row is copied from source.d() starting (y - bnz) rows of nkv() elements in, so
            // the source is read top down from the bounds.
            Array.Copy(source.d(), (y - bounds.bnz) * source.nkv(), row, 0, row.Length);
            WriteRow(bounds.bny, y, row, runs);
            y++;
        }
    }

    /// <summary>
    /// Sums run lengths, jumping ahead by each run until it reaches a zero entry. For the n+1
    /// entries built by WriteRows, this returns n.
    /// </summary>
    protected static int CountRun(short[] runs)
    {
        int total = 0;
        int index = 0;
        while (true)
        {
            int run = runs[index];
            if (run == 0)
            {
                break;
            }

            total += run;
            index += run;
        }

        return total;
    }
}
