/*
 * Offers DXF R11 export to the Paper_to_CAD and Core_DXF_DWG_DWT editions through two check/create
 * pairs. The second pair widens the first: CanExport2 admits Render mode for any image and
 * otherwise defers to CanExport. Export2 builds a DxfImageExporter and Export a DxfExporter, each
 * new per call and made without looking at the image or options, so the matching check method has
 * to be consulted first.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.ImageOptions;

internal sealed class DxfFormatHandler2 : IImageExporter3, ISegmentProvider, IExporter2
{
    /// <summary>
    /// Created once per handler; GetSupportedFormats hands out this same array, so a caller that
    /// changes it changes what later callers see.
    /// </summary>
    private readonly FileFormat[] supportedFormats = new FileFormat[1] { FileFormat.DXFCadR11 };

    [global::System.Runtime.CompilerServices.SpecialName]
    public ProductEdition[] GetSegments()
    {
        return new ProductEdition[2]
        {
            ProductEdition.Paper_to_CAD,
            ProductEdition.Core_DXF_DWG_DWT
        };
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public FileFormat[] GetSupportedFormats()
    {
        return supportedFormats;
    }

    /// <summary>
    /// Render mode is always accepted here; Convert mode still needs a EldeTix, via CanExport.
    /// </summary>
    public bool CanExport2(Image image, ImageOptionsBase options)
    {
        if (options is DxfOptions && ((DxfOptions)options).OutputMode == CadOutputMode.Render)
        {
            return true;
        }

        return CanExport(image, options);
    }

    public IImageExporter Export2(Image image, ImageOptionsBase options)
    {
        return new DxfImageExporter();
    }

    /// <summary>
    /// Only a EldeTix in Convert output mode is accepted by this path.
    /// </summary>
    public bool CanExport(Image image, ImageOptionsBase options)
    {
        if (image is EldeTix && options is DxfOptions && ((DxfOptions)options).OutputMode == CadOutputMode.Convert)
        {
            return true;
        }

        return false;
    }

    public IImageExporter Export(Image image, ImageOptionsBase options)
    {
        return new DxfExporter();
    }
}
