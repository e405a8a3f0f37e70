/*
 * Creates default gradient stops. The first is a transparency point with opacity 100. The second
 * is a color point whose 64-bit RGBA raw color is set to zero. Both sit at location 4096 with a
 * median of 50.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Core.RawColor;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;

internal static class GradientDefaults
{
    public static GradientTransparencyPoint CreateTransparencyPoint()
    {
        GradientTransparencyPoint point = new GradientTransparencyPoint();
        point.Opacity = 100d;
        point.Location = 4096;
        point.MedianPointLocation = 50;
        return point;
    }

    public static IGradientColorPoint CreateColorPoint()
    {
        IGradientColorPoint point = new GradientColorPoint();
        point.RawColor = new RawColor(PixelDataFormat.Rgba64Bpp, (short)0);
        point.RawColor.SetAsLong(0L);
        point.Location = 4096;
        point.MedianPointLocation = 50;
        return point;
    }
}
