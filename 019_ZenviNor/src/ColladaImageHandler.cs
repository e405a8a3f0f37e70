/// <summary>
/// Accepts only Collada images: CanDecode tests the runtime type and Convert wraps the image and
/// index in an ImageBounds. Convert expects CanDecode to have returned true, because its cast
/// throws for any other image type.
/// </summary>
internal sealed class ColladaImageHandler : ImageHandlerBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public System.Collections.Generic.List<ZenviNor.FileFormat> GetSupportedFormats()
    {
        return new System.Collections.Generic.List<ZenviNor.FileFormat>() { ZenviNor.FileFormat.Collada };
    }

    public bool CanDecode(ZenviNor.Image image)
    {
        return (object)image is ZenviNor.FileFormats.Collada.ColladaImage;
    }

    public IRangeSet Convert(ZenviNor.Image image, int index)
    {
        ZenviNor.FileFormats.Collada.ColladaImage colladaImage = (ZenviNor.FileFormats.Collada.ColladaImage)(object)image;
        return new ImageBounds(colladaImage, index);
    }
}
