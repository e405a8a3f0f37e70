/// <summary>
/// Handles the Jpeg image type. TryLoad succeeds only when the stream has a JPEG start and seeking
/// to scan data succeeds, and every load result is a new JpegLoader4.
/// </summary>
internal class JpegFormatHandler : IStreamLoader2, IDataProvider
{
    public ImageFormat5 SupportedImageType
    {
        get { return ImageFormat5.Jpeg; }
    }
    public bool TryLoad(ZenviNor.StreamContainer stream, EntityAppearance parameters)
    {
        if (JpegLoader4.IsJpegStart(stream))
        {
            return JpegLoader4.SeekToScanData(stream);
        }
        return false;
    }

    public IShapeReader GetLoadResult()
    {
        return new JpegLoader4();
    }
}
