/// <summary>
/// Converts one float color to three RGB bytes through a transform built from the bundled source
/// and destination profiles. The constructor loads both profiles and then disposes their streams.
/// ToRgbBytes scales each output by 255 and truncates, so 0.5 becomes 127.
/// </summary>
internal sealed class ColorBytesConverter : ColorTransformer
{
    public ColorBytesConverter() {
        using var linesStreamContainer = ColorProfileResources.GetSourceProfile().GetStreamContainer();
        using var itemStreamContainer = ColorProfileResources.GetDestinationProfile().GetStreamContainer();

        LoadProfiles(linesStreamContainer, itemStreamContainer, false, false);

        itemStreamContainer.Stream.Dispose();
        linesStreamContainer.Stream.Dispose();
    }

    public byte[] ConvertFloatsToBytes(float[] colors)
    {
        return ToRgbBytes(colors);
    }

    private byte[] ToRgbBytes(float[] colors)
    {
        float[] rgb = new float[3];
        GetTransform().Invoke(colors, rgb);
        byte[] result = new byte[]
        {
            (byte)(rgb[0] * 255f),
            (byte)(rgb[1] * 255f),
            (byte)(rgb[2] * 255f)
        };
        return result;
    }
}
