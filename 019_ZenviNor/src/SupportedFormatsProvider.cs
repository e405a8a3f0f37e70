using System.Collections.Generic;

using ZenviNor;

/// <summary>
/// Describes the U3D PDF3D image support.
/// </summary>
internal sealed class SupportedFormatsProvider : FormatLoaderBase
{
    /// <summary>
    /// Contains a list of Image kinds supported by this specific image
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override ProductEdition[] GetSegments() => new ProductEdition[]
        {
            ProductEdition.U3D_PDF3D
        };

    /// <summary>
    /// A list of file formats supported by this image
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override List<FileFormat> GetFormats() => new List<FileFormat>
    {
        FileFormat.U3D
    };

    public override IImageLoader2 GetProbe() => new U3dImageLoader();
}
