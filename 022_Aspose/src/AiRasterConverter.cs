/// <summary>
/// Converts an AI image to a raster image by passing the image and a pixel accessor to a method
/// that the embedded resource host runs from its resource stream.
/// </summary>
internal sealed class AiRasterConverter
{
    public AiRasterConverter()
    {
    }

    internal static Aspose.PSD.RasterImage ToRasterImage(Aspose.PSD.FileFormats.Ai.AiImage image, IPixelAccessor accessor)
    {
        object[] arguments = new object[2];
        arguments[0] = image;
        arguments[1] = accessor;
        return (Aspose.PSD.RasterImage)EmbeddedResourceHost.GetHostInstance().ardl(EmbeddedResourceHost.GetResourceStream(), StringTable.DecodeString(2109646120), arguments);
    }
}
