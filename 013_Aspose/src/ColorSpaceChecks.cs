/// <summary>
/// Returns true only when the source's photometric value is Ycbcr and its compression is neither
/// Jpeg nor Ojpeg.
/// </summary>
[MarkerAttribute2]
internal static class ColorSpaceChecks
{
    [MarkerAttribute2]
    public static bool IsYcbcrNotJpeg(ImageSource source)
    {
        return source.mkj() == Photometric.Ycbcr && source.mkf() != TiffCompression.Jpeg && source.mkf() != TiffCompression.Ojpeg;
    }
}
