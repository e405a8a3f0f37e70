/*
 * Reads binary grayscale PGM data ("P5") from a stream as single-band 8-bit tiles. The constructor
 * parses the header in order: the magic bytes, then two numbers stored in czgv and czgw, then a
 * third that is read and discarded, leaving position at the first sample byte. ReadTile seeks into
 * the raster row by row, using czgv as the row stride, and fills an int buffer with each byte
 * minus SampleOffset. Only band 0 exists; every per-band call throws ArgumentException for any
 * other band.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Fonts;
using ZenbeMex.Rendering;

internal class PgmImageReader : ITileSource
{
    private System.IO.Stream stream;
    /// <summary>
    /// Offset of the next header byte; every header read advances it, and once the constructor
    /// finishes it marks where the raster data starts.
    /// </summary>
    private int position;
    private int bitsPerSample;
    /// <summary>
    /// Subtracted from every sample, so byte 200 is stored as 72 and byte 0 as -128; the field is
    /// public, static and writable, so a change affects every reader.
    /// </summary>
    public static int SampleOffset = 128;
    /// <summary>
    /// Row buffer reused across calls and replaced when a tile needs more than its length.
    /// </summary>
    private byte[] rowBuffer;
    /// <summary>
    /// Grid used in place of vectors whose GetKind() is not 3; it is kept and reused across calls.
    /// </summary>
    private IntGrid grid;

    public PgmImageReader(INameDescriptor name) : this(ByteConverter.UnusedHelper.adby(name, StringTable.cgza(1247024161))) { }

    public PgmImageReader(string path) : this(ByteConverter.UnusedHelper.adby(path, StringTable.cgza(1247024161))) { }

    public PgmImageReader(System.IO.Stream stream)
    {
        this.stream = stream;
        try
        {
            ReadMagic();
            SkipWhitespace();
            czgv = ReadNumber();
            SkipWhitespace();
            czgw = ReadNumber();
            SkipWhitespace();
            // The third header number is parsed only to move past it; the sample depth stays fixed
            // at 8 bits whatever its value.
            ReadNumber();
        }
        catch
        {
            stream.Dispose();
            this.stream = null;
            throw;
        }
        czgx = 1;
        bitsPerSample = 8;
    }

    public override void CloseStream()
    {
        // Disposes the stream and drops the reference, so this must be the last call on the
        // reader.
        stream.Dispose();
        stream = null;
    }

    public override int GetBitsPerSample(int band)
    {
        if (band != 0)
            throw new ArgumentException();
        return bitsPerSample;
    }

    public override int GetPaletteSize(int band)
    {
        if (band != 0)
            throw new ArgumentException();
        return 0;
    }

    public override DataVector ReadTile(DataVector vector, int band)
    {
        if (band != 0)
            throw new ArgumentException();
        // A vector of any kind other than 3 is replaced by the shared IntGrid, which carries the
        // same four geometry values, so the returned vector may not be the one passed in.
        if (vector.GetKind() != 3)
        {
            if (grid == null)
                grid = new IntGrid(vector.Channels, vector.Precision, vector.Rank, vector.Scale);
            else
            {
                grid.Channels = vector.Channels;
                grid.Precision = vector.Precision;
                grid.Rank = vector.Rank;
                grid.Scale = vector.Scale;
            }

            vector = grid;
        }

        int[] samples = (int[]) vector.GetValue();
        // The sample array must hold Rank times Scale ints; a missing or shorter array is replaced
        // and attached to the vector.
        if (samples == null || samples.Length < vector.Rank * vector.Scale)
        {
            samples = new int[vector.Rank * vector.Scale];
            vector.SetValue(samples);
        }

        if (rowBuffer == null || rowBuffer.Length < vector.Rank)
            rowBuffer = new byte[vector.Rank];

        try
        {
            {
                int row, column, index;
                // Precision is the first row and Scale the row count, while Channels is the column
                // offset and Rank the number of columns read per row.
                int endRow = vector.Precision + vector.Scale;
                for (row = vector.Precision; row < endRow; row++)
                {
                    // Each row starts at position plus row times czgv plus Channels; with position
                    // 15, czgv 640, row 2 and Channels 10 that is byte 1305.
                    stream.Seek(position + row * czgv + vector.Channels, SeekOrigin.Begin);
                    StreamHelper2.ReadExactly(stream, rowBuffer, 0, vector.Rank);
                    // The row is filled from its last column backwards, starting at index (row -
                    // Precision) * Rank + Rank - 1.
                    index = (row - vector.Precision) * vector.Rank + vector.Rank - 1;
                    for (column = vector.Rank - 1; column >= 0; column--)
                    {
                        // The & 0xff keeps the byte unsigned before the offset is subtracted.
                        samples[index] = (rowBuffer[column] & 0xff) - SampleOffset;
                        index--;
                    }
                }
            }
        }
        catch (System.IO.IOException ex)
        {
            cis.apxk(ex);
        }

        vector.IsSigned = false;
        vector.LowerBound = 0;
        vector.UpperBound = vector.Rank;
        return vector;
    }

    public override DataVector ReadTileCopy(DataVector vector, int band)
    {
        // Calls ReadTile directly, so for vectors other than kind 3 the result is the shared grid.
        return ReadTile(vector, band);
    }

    /// <summary>
    /// Advances position before reading; used only for the two magic bytes.
    /// </summary>
    private byte NextByte()
    {
        position++;
        return ((byte) stream.ReadByte());
    }

    /// <summary>
    /// Header read that throws EndOfStreamException at end of stream; position is advanced by one
    /// before the check.
    /// </summary>
    private byte NextHeaderByte()
    {
        int value = stream.ReadByte();
        position++;
        if (value < 0)
            throw new EndOfStreamException();
        return (byte) value;
    }

    private void ReadMagic()
    {
        byte[] magic = new byte[]
        {
            (byte) 'P',
            (byte) '5',
        };
        for (int index = 0; index < 2; index++)
        {
            byte current = NextByte();
            if (current != magic[index])
            {
                // A second byte of '2', the plain-text PGM form, gets its own error message; any
                // other mismatch gets the generic one.
                if (index == 1 && current == (byte) '2')
                    throw new System.ArgumentException(StringTable.cgza(1247530452));
                throw new System.ArgumentException(StringTable.cgza(1247530369));
            }
        }
    }

    /// <summary>
    /// Skips spaces, tabs, line breaks and '#' comments that run to the end of the line, then steps
    /// back one byte and seeks there, so ReadNumber sees the first significant byte again.
    /// </summary>
    private void SkipWhitespace()
    {
        bool found = false;
        while (!found)
        {
            byte current = NextHeaderByte();
            if (current == (byte) '#')
            {
                for (; current != (byte) '\n' && current != (byte) '\r'; current = NextHeaderByte())
                {
                }
            }
            else if (current != (byte) '\t' && current != (byte) '\n' && current != (byte) '\r' &&
                     current != (byte) ' ')
                found = true;
        }

        position--;
        stream.Seek(position, SeekOrigin.Begin);
    }

    private int ReadNumber()
    {
        int number = 0;
        byte current = 0;
        current = NextHeaderByte();
        // Digits are accumulated until a space, tab or line break, and that terminator is
        // consumed; for example, "640 " yields 640 and leaves position just after the space.
        while (current != ' ' && current != '\n' && current != '\t' && current != '\r')
        {
            int digit = current - '0';
            // A non-digit, or a value that would exceed int.MaxValue, throws ArgumentException;
            // the bound is tested before multiplying, so the value never wraps.
            if (digit < 0 || digit > 9 || number > (int.MaxValue - digit) / 10)
                throw new ArgumentException();
            number = number * 10 + digit;
            current = NextHeaderByte();
        }

        return number;
    }

    public override bool HasAlpha(int band)
    {
        if (band != 0)
            throw new ArgumentException();
        return false;
    }

    public override string ToString()
    {
        // Combines both header numbers and the stream's own ToString, joined by table strings.
        return StringTable.cgza(1247530344) +
               czgv.ToString() + StringTable.cgza(1247031777) + czgw.ToString() +
               StringTable.cgza(1247530325) + stream.ToString();
    }
}
