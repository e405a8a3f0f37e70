internal sealed class Luma16PixelWriter : RectangleRasterWriter
{
    protected override int GetBytesPerPixel()
    {
        return 2;
    }

    protected override void AssignPixel(int i, byte r, byte g, byte b, byte[] result)
    {
        int index = i * this.GetBytesPerPixel();
        // This is Rec. 601 luma, scaled from 0–255 to 0–65535 by 257 (255 × 257 = 65535). White
        // gives 65535.
        ushort num = (ushort)((r * 0.299 + g * 0.587 + b * 0.114) * 257.0 + 0.5);
        // Little-endian order: the low byte goes first.
        result[index] = (byte)num;
        result[index + 1] = (byte)(num >> 8);
    }
}
