/*
 * Keeps a grid of complex values, each two 8-byte doubles, in a container stream laid out row by
 * row with width values per row, so value (x, y) starts at byte (y * width + x) * 16. Writes
 * either go straight to the stream at its current position or collect in a one-row buffer that
 * Flush writes out. Fill, WritePixel and GetPixel ignore their x and y and use the current stream
 * position, so callers place it first, for example with SeekPixel. Dispose flushes the buffer
 * before the container is released.
 */
using System;
using System.IO;

internal sealed class ComplexPixelStream : IPixelBuffer, IDisposable
{
    /// <summary>
    /// Counts the bytes of buffer filled so far. Flush writes exactly this many bytes and then
    /// resets it to zero.
    /// </summary>
    internal int bufferPosition;

    private readonly ZenviNor.StreamContainer container;

    private readonly int rowSize;

    private byte[] buffer;

    private int width;

    private int height;

    internal ComplexPixelStream(int columns, int rows, Complex fillValue)
    {
        // The size is computed in long so that large grids do not overflow int: 16 * 50000 * 50000
        // exceeds the int range.
        container = ZenviNor.Cache.CreateContainer((long)ComplexSize * (long)columns * rows);
        SetWidth(columns);
        SetHeight(rows);
        rowSize = columns * ComplexSize;
        buffer = new byte[rowSize];
        // A zero fill value skips the fill loop and leaves the fresh container as it comes.
        if (fillValue.Real != 0d || fillValue.Imaginary != 0d) {
            // Each Fill adds one value, and a full row buffer flushes itself, so capacity calls
            // write every value of the grid in sequence.
            for (int i = 0; i < GetCapacity(); i ++) {
                Fill(0, 0, fillValue.Real, fillValue.Imaginary);
            }
        }
    }

    private static readonly int DoubleSize = 8;

    private static readonly int ComplexSize = DoubleSize * 2;

    [System.Runtime.CompilerServices.SpecialName]
    public int GetWidth()
    {
        return width;
    }

    private void SetWidth(int value)
    {
        width = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetHeight()
    {
        return height;
    }

    private void SetHeight(int value)
    {
        height = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public long GetCapacity()
    {
        // Derived from the stream length, so it counts whatever the container holds rather than
        // width * height.
        return container.Stream.Length / ComplexSize;
    }

    private double ReadDouble()
    {
        byte[] bytes = new byte[DoubleSize];
        container.Read(bytes, 0, DoubleSize);
        return BitConverter.ToDouble(bytes, 0);
    }

    private void AppendDouble(double value)
    {
        Array.Copy(BitConverter.GetBytes(value), 0, buffer, bufferPosition, DoubleSize);
        bufferPosition += DoubleSize;
    }

    public void Fill(int x, int y, double real, double imaginary)
    {
        AppendDouble(real);
        AppendDouble(imaginary);
        // The buffer length is a multiple of 16, so this fires when the buffer is exactly full.
        // Width 4 gives 64 bytes, which flush after the fourth value.
        if (bufferPosition >= buffer.Length - 1) {
            Flush();
        }
    }

    public void WritePixel(int x, int y, double real, double imaginary)
    {
        byte[] bytes = new byte[ComplexSize];
        Array.Copy(BitConverter.GetBytes(real), 0, bytes, 0, DoubleSize);
        Array.Copy(BitConverter.GetBytes(imaginary), 0, bytes, 8, DoubleSize);
        container.Stream.Write(bytes, 0, bytes.Length);
    }

    public void SeekPixel(int x, int y)
    {
        // Example: width 10, x 3 and y 2 give (20 + 3) * 16 = 368.
        long offset = ((long)y * (long)GetWidth() + x) * DoubleSize * 2L;
        container.Seek(offset, ZenviNor.SeekOrigin.Begin);
    }

    public void Flush()
    {
        container.Stream.Write(buffer, 0, bufferPosition);
        // The buffer is replaced rather than cleared, and its new size follows the current width.
        buffer = new byte[GetWidth() * 2 * DoubleSize];
        bufferPosition = 0;
    }

    public Complex[] GetRow(int index)
    {
        byte[] bytes = new byte[ComplexSize];
        Complex[] result = new Complex[GetHeight()];
        container.Stream.Seek((long)index * (long)ComplexSize, SeekOrigin.Begin);
        int skip = 0;
        for (int i = 0; i < GetHeight(); i ++) {
            // The skip is 0 before the first read. After each 16-byte read, the same position in
            // the next row is rowSize - 16 bytes further on.
            container.Stream.Seek((long)skip, SeekOrigin.Current);
            skip = rowSize - ComplexSize;
            container.Stream.Read(bytes, 0, bytes.Length);
            result[i] = new Complex(BitConverter.ToDouble(bytes, 0), BitConverter.ToDouble(bytes, DoubleSize));
        }
        return result;
    }

    public void SetRow(int index, Complex[] values)
    {
        // Writes one value per row at position index, using the same stride as GetRow. Each value
        // goes directly to the stream through WritePixel.
        container.Stream.Seek((long)index * (long)ComplexSize, SeekOrigin.Begin);
        int skip = 0;
        {
            int i = 0;
            while (i < values.Length) {
                container.Stream.Seek((long)skip, SeekOrigin.Current);
                skip = rowSize - ComplexSize;
                WritePixel(0, 0, values[i].Real, values[i].Imaginary);
                i ++;
            }
        }
    }

    public void SetColumn(int index, Complex[] values)
    {
        // Starts at row index and writes the values one after another through the row buffer. The
        // final Flush writes any partly filled buffer.
        long offset = (long)index * (long)rowSize;
        container.Stream.Seek(offset, SeekOrigin.Begin);
        {
            int i = 0;
            while (i < values.Length) {
                Fill(i, index, values[i].Real, values[i].Imaginary);
                i ++;
            }
        }

        Flush();
    }

    public Complex[] GetColumn(int index)
    {
        int i;
        byte[] bytes;
        Complex[] result = new Complex[GetWidth()];
        int position;
        long offset = (long)index * (long)rowSize;
        // Reads the whole stored row index in one go and decodes width values from it.
        container.Position = offset;
        bytes = new byte[rowSize];
        container.Stream.Read(bytes, 0, bytes.Length);
        for (i = 0; i < GetWidth(); i ++) {
            position = i * ComplexSize;
            result[i] = new Complex(BitConverter.ToDouble(bytes, position), BitConverter.ToDouble(bytes, position + DoubleSize));
        }

        return result;
    }

    public Complex GetPixel(int x, int y)
    {
        double real = ReadDouble();
        return new Complex(real, ReadDouble());
    }

    public void Dispose()
    {
        // The flush must come first so that buffered values reach the container before it is
        // released.
        Flush();
        ImageCache.GetInstance().ReleaseContainer(container);
    }
}
