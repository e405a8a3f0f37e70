/// <summary>
/// Fixes the font family to Arial for text image creation, with 1024 as the last argument, and for
/// watermark drawing.
/// </summary>
internal sealed class FontFactory2
{
    internal static TextMetrics CreateFont(string text, int width, int height)
    {
        return TextImageFactory.CreateTextImage(text, "Arial", width, height, 1024);
    }

    internal static ImageWrapper3 WithFontFamily(ImageWrapper3 image, string text)
    {
        return ImageWrapper3.DrawWatermark(image, text, "Arial");
    }
}
