/*
 * Applies PNG-style row filters to raw image bytes: each row of packed samples is filtered against
 * the row before and written after a filter-type byte. The constructor accepts 1 to 4 colors and
 * 1, 2, 4 or 8 bits; Encode keeps the current and prior row in fields the filter helpers read, and
 * in Optimum mode OptimalDecodeLevel picks a filter per row.
 */
using System;
using System.IO;

internal sealed class PngPredictorEncoder
{
    private int _bytesPerRow;
    private int _totalBytes;
    private byte[] _currentRow;
    private byte[] _priorRow;
    private readonly int _colors;
    private readonly int _bitsPerComponent;
    private readonly int _columns;
    private readonly DecodeLevel _mode;

    public PngPredictorEncoder(DecodeLevel mode, int colors, int columns, int bitsPerComponent)
    {
        CheckParameters(colors, bitsPerComponent);
        _colors = colors;
        _bitsPerComponent = bitsPerComponent;
        _columns = columns;
        _mode = mode;
    }

    public MemoryStream Encode(MemoryStream stream)
    {
        int index, p;
        // Reserves about one extra byte per row: 300 input bytes with 3 colors and 10 columns give
        // 310, ten 30-byte rows plus their filter bytes.
        var ms = new MemoryStream((int)(stream.Length + Math.Round((double)stream.Length / (_colors * _columns))));
        stream.Position = 0L;
        ms.Position = 0L;
        // Rounds the bytes per pixel up, so 8 bits gives 1 byte per color and 1, 2 or 4 bits give
        // at least 1 byte; a row holds the packed bits of all columns.
        _bytesPerRow = (int)Math.Ceiling(_colors * _bitsPerComponent / 8d);
        // 3 colors of 8 bits over 10 columns give 30 bytes per row; 1 color of 1 bit over 10
        // columns gives 2.
        _totalBytes = (int)Math.Ceiling(_colors * _bitsPerComponent * _columns / 8d);
        _currentRow = new byte[_totalBytes];
        // Freshly allocated, so the first row is filtered against an all-zero row above it.
        _priorRow = new byte[_totalBytes];
        for (index = 0; index < _bytesPerRow; index++)
            _priorRow[index] = 0;
        int read;
        byte[] buffer = new byte[_totalBytes];
        while (stream.Position < stream.Length)
        {
            int tc;
            for (read = 0; read < _totalBytes; read++)
            {
                tc = stream.ReadByte();
                if (tc == -1) { break; }
                _currentRow[read] = (byte)tc;
            }
            var mode = _mode == DecodeLevel.Optimum ? OptimalDecodeLevel() : _mode;
            for (p = 0; p < _totalBytes; p++)
                buffer[p] = DecodeByte(mode, _currentRow[p], p);
            // Copied only after filtering, since Up, Average and Paeth must see the previous row's
            // raw bytes while this row is filtered.
            for (index = 0; index < _totalBytes; index++)
                _priorRow[index] = _currentRow[index];
            ms.WriteByte(GetFilterByte(mode));
            ms.Write(buffer, 0, _totalBytes);
        }
        return ms;
    }

    private static byte GetFilterByte(DecodeLevel code)
    {
        switch (code)
        {
            case DecodeLevel.None: return 0;
            case DecodeLevel.Sub: return 1;
            case DecodeLevel.Up: return 2;
            case DecodeLevel.Average: return 3;
            case DecodeLevel.Paeth: return 4;
            default: throw new ArgumentException(StringTable2.Lookup(-2076713254));
        }
    }

    /// <summary>
    /// Tries each level from None up to, but not including, Optimum and keeps the one whose
    /// filtered bytes, read unsigned, have the smallest mean; ties keep the earlier level.
    /// </summary>
    private DecodeLevel OptimalDecodeLevel()
    {
        int p, index2;
        double sum, min = Double.PositiveInfinity;
        var mode = DecodeLevel.Default;
        var filtered = new byte[_totalBytes];
        for (var level = DecodeLevel.None; level != DecodeLevel.Optimum; level++)
        {
            for (p = 0; p < _totalBytes; p++)
                filtered[p] = _currentRow[p];
            for (index2 = 0; index2 < _totalBytes; index2++)
                filtered[index2] = DecodeByte(level, filtered[index2], index2);
            sum = 0;
            foreach (var t in filtered)
                sum += t;
            sum /= _totalBytes;
            if (sum < min)
            {
                mode = level;
                min = sum;
            }
        }
        return mode;
    }

    private byte DecodeByte(DecodeLevel mode, int tmpByte, int i)
    {
        switch (mode)
        {
            case DecodeLevel.None:
                return (byte)tmpByte;
            case DecodeLevel.Default:
                return Average(tmpByte, i);
            case DecodeLevel.Sub:
                return Sub(tmpByte, i);
            case DecodeLevel.Average:
                return Average(tmpByte, i);
            case DecodeLevel.Up:
                return Up(tmpByte, i);
            case DecodeLevel.Paeth:
                return Paeth(tmpByte, i);
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076713223));
        }
    }

    private byte Sub(int tmpByte, int index)
    {
        // The left neighbour is one pixel back in this row, or 0 for the first pixel; with 3 bytes
        // per pixel, index 4 uses index 1.
        var priorByte = index - _bytesPerRow < 0 ? 0 : _currentRow[index - _bytesPerRow];
        // Subtraction wraps modulo 256 in the default unchecked context: 5 - 10 gives -5, which
        // casts to 251.
        return (byte)((tmpByte - priorByte) % 256);
    }

    private byte Up(int tmpByte, int index)
    {
        var priorByte = _priorRow[index];
        return (byte)((tmpByte - priorByte) % 256);
    }

    private byte Average(int tmpByte, int index)
    {
        var priorByte = index - _bytesPerRow < 0 ? 0 : _currentRow[index - _bytesPerRow];
        // Integer mean of left and up, e.g. 7 and 10 give 8.
        priorByte = (priorByte + _priorRow[index]) / 2;
        return (byte)((tmpByte - priorByte) % 256);
    }

    private byte Paeth(int tmpByte, int index)
    {
        var a = index - _bytesPerRow < 0 ? 0 : _currentRow[index - _bytesPerRow];
        var b = index - _bytesPerRow < 0 ? 0 : _priorRow[index - _bytesPerRow];
        var c = _priorRow[index];
        // Passes up as the predictor's second argument and upper-left as its third, so a, b and c
        // there are left, up and upper-left.
        return (byte)((tmpByte - PaethPredictor(a, c, b)) % 256);
    }

    /// <summary>
    /// Returns the neighbour closest to p = a + b - c, preferring a, then b on ties; a=10, b=20,
    /// c=15 give p=15 and distances 5, 5, 0, so c wins.
    /// </summary>
    private static int PaethPredictor(int a, int b, int c)
    {
        var p = a + b - c;
        var pa = Math.Abs(p - a);
        var pb = Math.Abs(p - b);
        var pc = Math.Abs(p - c);
        int PR;
        if (pa <= pb && pa <= pc)
            PR = a;
        else if (pb <= pc)
            PR = b;
        else
            PR = c;
        return PR;
    }

    private static void CheckParameters(int colors, int bitsPerPixel)
    {
        if (colors > 4 || colors < 1)
        {
            throw new ArgumentException(StringTable2.Lookup(-2076716774));
        }
        if (bitsPerPixel is 1 or 2 or 4 or 8)
        {
            return;
        }
        throw new ArgumentException(StringTable2.Lookup(-2076716787));
    }
}
