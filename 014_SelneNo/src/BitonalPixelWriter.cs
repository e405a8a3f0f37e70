/*
 * Packs ARGB pixels into a one-bit-per-pixel bitmap and writes it to the base stream. Draw sizes a
 * byte buffer from the rectangle, and WriteRow turns each pixel into one bit by brightness. Any
 * pixel with alpha below 255 raises the flag read by IsSet.
 */
using System.Drawing;
using System.IO;

internal sealed class BitonalPixelWriter : StreamImageSourceBase, IFlag
{
    private readonly bool invert;
    private bool isSet;
    public BitonalPixelWriter(Stream stream) : base(stream)
    {
    }
    public override PaintSource ReadScanline()
    {
        return PaintSource.GetSolid();
    }
    protected override void WriteScanline(PaintSource value)
    {
        PaintSource.GetSolid();
    }
    public override int GetRowCount()
    {
        return 1;
    }
    public bool IsSet() => this.isSet;
    private void SetIsSet(bool value) => this.isSet = value;
    public override void Draw(int[] pixels, Rectangle rectangle)
    {
        // Each row is padded to whole bytes: a width of 10 gives 10/8 = 1, plus 1 for the 2
        // leftover pixels, so 2 bytes per row.
        int bytesWidth = rectangle.Width / 8 + (rectangle.Width % 8 > 0 ? 1 : 0);
        byte[] data = new byte[bytesWidth * rectangle.Height];
        BitPacker2 bsw = new BitPacker2(data);
        for (int row = 0; row < rectangle.Height; row++)
        {
            // Seeking to each row's start keeps the padding bits of one row out of the next.
            bsw.SeekTo(row * bytesWidth);
            this.WriteRow(pixels, row, rectangle.Width, bsw);
        }

        bsw.FlushPending();
        this.stream.Write(data, 0, data.Length);
    }
    private void WriteRow(int[] pixels, int rowIndex, int width, BitPacker2 bsw)
    {
        int rowIdx = rowIndex * width;
        for (int i = rowIdx, n = rowIdx + width; i < n; i++)
        {
            int pixel = pixels[i];
            if ((byte)(pixel >> 24) < byte.MaxValue)
                this.SetIsSet(true);

            byte r = (byte)(pixel >> 16);
            byte g = (byte)(pixel >> 8);
            byte b = (byte)pixel;
            int sum = r + g + b;
            // With r, g, b summing to 499 a bit is set in the normal mode; a sum of exactly 500
            // sets no bit in either mode.
            if (this.invert ? (sum > 500) : (sum < 500)) 
                bsw.SetBit();
            bsw.NextBit();
        }
    }
}
