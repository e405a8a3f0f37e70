/// <summary>
/// Stores one byte per pixel by mixing three source bytes with weights 0.299, 0.587 and 0.114, then
/// truncating. For example, 100, 200 and 50 give 29.9+117.4+5.7=153.
/// </summary>
internal sealed class GrayscalePixelConverter : RectangleRasterWriter
{
    #region Pixel Size
    protected override int GetBytesPerPixel()
    {
        return 1;
    }
    #endregion
    #region Protected Methods

    protected override void DXFRecordingRun(int writedCountBytes, byte actualByte, byte nextByte, byte nextNextByte, byte[] destination)
    {
        destination[writedCountBytes] = (byte)(actualByte * 0.299 + nextByte * 0.587 + nextNextByte * 0.114);
    }
    #endregion
}
