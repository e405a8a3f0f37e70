/// <summary>
/// Encodes RGB pixels as single grayscale samples.
/// </summary>
internal sealed class GrayscaleConverter4 : RowEncoderBase
{
    protected override int GetBitsPerSample()
    {
        return 1;
    }

    protected override void WriteRgbPixel(int index, byte red, byte green, byte blue, byte[] buffer)
    {
        // The fraction is truncated. Example: (100,150,200) gives 29.9 + 88.05 + 22.8 = 140.75,
        // stored as 140.
        buffer[index] = (byte)(red * 0.299 + green * 0.587 + blue * 0.114);
    }
}
