internal sealed class ObjImageHandler : ImageHandlerBase
{
    /// <summary>Gets the associated file formats.</summary>
    [System.Runtime.CompilerServices.SpecialName]
    public System.Collections.Generic.List<ZenviNor.FileFormat> GetSupportedFormats()
    {
        return new System.Collections.Generic.List<ZenviNor.FileFormat>
        {
            ZenviNor.FileFormat.OBJ
        };
    }
    /// <summary>Determines whether the specified image could be saved using this
    /// handler.</summary>
    /// <param name="a">The image to save.</param>
    /// <returns>True if the specified image could be saved using this
    /// handler.</returns>
    public bool CanDecode(ZenviNor.Image a)
    {
        // Only OBJ images pass; any other image type is rejected.
        return a is ZenviNor.FileFormats.Obj.ObjImage;
    }
    /// <summary>Creates a image saver object.</summary>
    /// <param name="a">The image to save.</param>
    /// <param name="b">The number of bits per pixel.</param>
    /// <returns>Image saver object.</returns>
    public IRangeSet Convert(ZenviNor.Image a, int b)
    {
        // The cast is valid only after CanDecode has returned true for this image.
        return new ObjImageBounds((ZenviNor.FileFormats.Obj.ObjImage)a, b);
    }
}
