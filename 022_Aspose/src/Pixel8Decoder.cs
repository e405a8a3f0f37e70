/*
 * An 8-bit-per-pixel scanline buffer over deflate-compressed data, with optional horizontal delta
 * coding applied to each row. Load reads through the inner buffer and then rebuilds pixel values
 * in place. Store delta-encodes the caller's buffer in place before writing it through the inner
 * buffer, so that buffer is changed by Store. Each row is Size.Width bytes, and the buffer is
 * walked for Size.Height rows.
 */
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD;
using Aspose.PSD.Exceptions;
internal sealed class Pixel8Decoder : ScanlineBuffer
{
    private readonly ScanlineBuffer inner;

    private bool deltaEnabled;
    public Pixel8Decoder(byte[] data, Size size, bool useDelta) : base(size, 8)
    {
        DeflateImageStream stream = new DeflateImageStream(data, size, 8);
        inner = new BufferStream(stream);
        SetDeltaEnabled(useDelta);
    }

    /// <summary>
    /// Delta coding is on by default.
    /// </summary>
    public Pixel8Decoder(byte[] data, Size size) : this(data, size, true)
    {
    }

    protected override bool isExternalBuffer
    {
        get
        {
            return true;
        }
    }

    public bool IsDeltaEnabled()
    {
        return deltaEnabled;
    }

    private void SetDeltaEnabled(bool value)
    {
        deltaEnabled = value;
    }

    public override byte[] CreateBuffer()
    {
        return inner.CreateBuffer();
    }

    internal override void Load(byte[] buffer)
    {
        // An empty buffer is a no-op and skips the inner buffer.
        if (buffer.Length == 0)
        {
            return;
        }

        inner.Load(buffer);
        if (IsDeltaEnabled())
        {
            DecodeDeltas(buffer);
        }
    }

    internal override void Store(byte[] buffer)
    {
        if (buffer.Length == 0)
        {
            return;
        }

        if (IsDeltaEnabled())
        {
            EncodeDeltas(buffer);
        }

        inner.Store(buffer);
    }

    /// <summary>
    /// Each row is copied first and walked right to left, so each subtraction uses the original
    /// left neighbour. The first byte stays as it is; e.g. [10, 12, 15] becomes [10, 2, 3]. Byte
    /// arithmetic wraps modulo 256, so [200, 10] becomes [200, 66].
    /// </summary>
    private void EncodeDeltas(byte[] buffer)
    {
        int x, column;
        int rowStart = 0, nextRow;
        byte[] row;
        int y = 0;
        while (y < Size.Height)
        {
            nextRow = rowStart + Size.Width;
            row = new byte[Size.Width];
            column = 0;
            while (column < Size.Width)
            {
                row[column] = buffer[rowStart + column];
                column++;
            }

            for (x = Size.Width - 1; x > 0; x--)
            {
                row[x] -= row[x - 1];
                buffer[rowStart + x] = row[x];
            }

            rowStart = nextRow;
            y++;
        }
    }

    /// <summary>
    /// Rebuilds values as a running sum from left to right, reversing EncodeDeltas; e.g. [10, 2, 3]
    /// becomes [10, 12, 15], with the same wrap modulo 256.
    /// </summary>
    private void DecodeDeltas(byte[] buffer)
    {
        int x;
        int rowStart = 0, nextRow;
        byte[] row;
        int y = 0;
        while (y < Size.Height)
        {
            nextRow = rowStart + Size.Width;
            row = new byte[Size.Width];
            row[0] = buffer[rowStart];
            x = 1;
            while (x < Size.Width)
            {
                row[x] = buffer[rowStart + x];
                row[x] += row[x - 1];
                buffer[rowStart + x] = row[x];
                x++;
            }

            rowStart = nextRow;
            y++;
        }
    }
}
