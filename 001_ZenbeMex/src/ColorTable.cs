/*
 * Reads a single-band 8-bit raster from a seekable stream. The constructor checks a two-byte
 * signature and parses three decimal header values, keeping the first two in startIndex and
 * endIndex, after which position marks where the sample bytes begin. Accumulate(raster, band)
 * seeks to each requested row, reads Stride bytes and stores them as ints shifted down by
 * PixelOffset, reusing a cached IntRaster and line buffer across calls. Every band-taking method
 * accepts only band 0. The stream stays open until Accumulate() disposes it, so pixel reads must
 * come before that call.
 */
using System;

internal sealed class ColorTable : SequenceBase2
{
    System.IO.Stream stream;

    /// <summary>
    /// Counts the bytes consumed by ReadByte; SkipWhitespace moves it back by one when it rewinds,
    /// so after the header it is the offset of the first sample byte.
    /// </summary>
    int position;

    int bitDepth;

    /// <summary>
    /// Subtracted from each unsigned byte: with 0x80, byte 200 becomes 72 and byte 0 becomes -128.
    /// </summary>
    public static int PixelOffset = 0x80;

    byte[] lineBuffer;

    /// <summary>
    /// Cached substitute, used when the caller's raster is not of kind 3.
    /// </summary>
    IntRaster intRaster;

    public ColorTable(IFontNames source)
        : this(ErrorReporter2.StreamFactory.Open(source, StringTable2.Lookup(-2076887506)))
    {
    }

    public ColorTable(string path)
        : this(ErrorReporter2.StreamFactory.Open(path, StringTable2.Lookup(-2076887506)))
    {
    }

    public ColorTable(System.IO.Stream input)
    {
        this.stream = input;
        // If any header read throws, the stream is disposed before the exception is rethrown, so
        // the caller is not left holding an open stream.
        try
        {
        this.ReadMagic();
        this.SkipWhitespace();
        this.startIndex = this.ReadInt();
        this.SkipWhitespace();
        this.endIndex = this.ReadInt();
        this.SkipWhitespace();
        // The third header value is read only to consume it and its trailing delimiter.
        this.ReadInt();
        }
        catch
        {
            input.Dispose();
            throw;
        }
        this.scaleFactor = 1;
        this.bitDepth = 8;
    }

    /// <summary>
    /// Disposes the stream and clears the reference, so no row read can follow.
    /// </summary>
    public override void Accumulate()
    {
        this.stream.Dispose();
        this.stream = null;
    }

    public override int Scale(int band)
    {
        if (band != 0)
        {
            throw new ArgumentException();
        }

        return this.bitDepth;
    }

    public override int Accumulate(int band)
    {
        if (band != 0)
        {
            throw new ArgumentException();
        }

        return 0;
    }

    public override PixelFormatBase Accumulate(PixelFormatBase raster, int band)
    {
        if (band != 0)
        {
            throw new ArgumentException();
        }

        if (raster.Kind() != 3)
        {
            if (this.intRaster == null)
            {
                this.intRaster = new IntRaster(raster.Width, raster.Height, raster.Stride, raster.Dpi);
            }
            else
            {
                this.intRaster.Width = raster.Width;
                this.intRaster.Height = raster.Height;
                this.intRaster.Stride = raster.Stride;
                this.intRaster.Dpi = raster.Dpi;
            }

            raster = this.intRaster;
        }

        int[] samples = (int[]) raster.Payload();

        // The payload is replaced when it is missing or holds fewer than Stride * Dpi samples, the
        // full block of requested rows.
        if (samples == null || samples.Length < raster.Stride * raster.Dpi)
        {
            samples = new int[raster.Stride * raster.Dpi];
            raster.Kind(samples);
        }

        if (this.lineBuffer == null || this.lineBuffer.Length < raster.Stride)
        {
            this.lineBuffer = new byte[raster.Stride];
        }

        try
        {
            // Rows run from raster.Height for raster.Dpi rows, and each stored row is startIndex
            // bytes wide, with the read starting raster.Width bytes in. For example, position 15,
            // startIndex 640, row 2 and Width 10 seek to 15 + 1280 + 10 = 1305.
            int row = raster.Height, rowEnd = raster.Height + raster.Dpi;
            for (; row < rowEnd; row++)
            {
                this.stream.Seek(this.position + row * this.startIndex + raster.Width, System.IO.SeekOrigin.Begin);
                this.stream.Read(this.lineBuffer, 0, raster.Stride);
                // Output row k fills samples[k*Stride] through samples[k*Stride+Stride-1], walking
                // backwards; for example, Stride 4 and k = 1 write indexes 7 down to 4.
                int target = (row - raster.Height) * raster.Stride + raster.Stride - 1, column;
                for (column = raster.Stride - 1; column >= 0; column--, target--)
                {
                    samples[target] = (this.lineBuffer[column] & 0xff) - PixelOffset;
                }
            }
        }
        catch (System.IO.IOException ex)
        {
            FatalErrorHandler.HandleFatal(ex);
        }

        raster.IsCompressed = false;
        raster.Alignment = 0;
        raster.Offset = raster.Stride;
        return raster;
    }

    public override PixelFormatBase Merge(PixelFormatBase raster, int band)
    {
        return this.Accumulate(raster, band);
    }

    /// <summary>
    /// Position is advanced before the read, and reaching the end of the stream raises
    /// EndOfStreamException.
    /// </summary>
    byte ReadByte()
    {
        this.position++;
        int read = this.stream.ReadByte();
        if (read < 0)
        {
            throw new System.IO.EndOfStreamException();
        }

        return (byte) read;
    }

    void ReadMagic()
    {
        // Both signature bytes must match in order; a second byte of 0x32 raises a different
        // message from any other mismatch.
        byte[] expected = new byte[] { 0x50, 0x35 };

        for (int index = 0; index < 2; index++)
        {
            byte value = this.ReadByte();

            if (value != expected[index])
            {
                if (index == 1 && value == 0x32)
                {
                    throw new ArgumentException(StringTable2.Lookup(-2076511009));
                }
                else
                {
                    throw new ArgumentException(StringTable2.Lookup(-2076510444));
                }
            }
        }
    }

    /// <summary>
    /// Consumes tab, LF, CR and space, plus any run that starts with byte 0x23 and ends at the next
    /// 0xA or 0xD. It then steps position back and seeks, so the first other byte is read again.
    /// </summary>
    void SkipWhitespace()
    {
        bool found = false;

        while (!found)
        {
            byte value = this.ReadByte();

            if (value == 0x23)
            {
                for (; value != 0xA && value != 0xD; value = this.ReadByte())
                {
                }
            }
            else if (value != '\t' && value != '\n' && value != '\r' && value != ' ')
            {
                found = true;
            }
        }

        this.position--;
        this.stream.Seek(this.position, System.IO.SeekOrigin.Begin);
    }

    /// <summary>
    /// Builds a decimal value digit by digit until a space, LF, tab or CR, and consumes that
    /// delimiter; "640 " gives 6, 64, 640, and a leading delimiter gives 0.
    /// </summary>
    int ReadInt()
    {
        int val = 0;
        byte value = 0;

        value = this.ReadByte();

        for (; value != 0x20 && value != '\n' && value != '\t' && value != '\r'; value = this.ReadByte())
        {
            val = val * 10 + value - '0';
        }

        return val;
    }

    public override bool Merge(int band)
    {
        if (band != 0)
        {
            throw new ArgumentException();
        }

        return false;
    }

    public override string ToString()
    {
        return StringTable2.Lookup(-2076510413) + this.startIndex.ToString() + StringTable2.Lookup(-2076896511) + this.endIndex.ToString() + StringTable2.Lookup(-2076510376) + this.stream.ToString();
    }
}
