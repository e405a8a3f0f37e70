/// <summary>
/// Copies three bytes per pixel unchanged to the destination at pixel index times GetBytesPerPixel;
/// for example, pixel 4 fills bytes 12, 13 and 14.
/// </summary>
internal sealed class RgbPixelConverter : RectangleRasterWriter
{
    #region Pixel Size

    protected override int GetBytesPerPixel()
    {
        return 3;
    }
    #endregion
    #region Protected Methods

    protected override void DXFRecordingRun(int writedCountBytes, byte actualByte, byte nextByte, byte nextNextByte, byte[] destination)
    {
        int inserionIndex = writedCountBytes * GetBytesPerPixel();
        destination[inserionIndex] = actualByte;
        destination[inserionIndex + 1] = nextByte;
        destination[inserionIndex + 2] = nextNextByte;
    }
    #endregion
}
