/*
 * Lists DXF R11 as the only supported format and builds DXF export options that carry the caller's
 * rasterization settings in render output mode.
 */
using System.Runtime.CompilerServices;
using ZenviNor;
using ZenviNor.ImageOptions;

#nullable disable
internal sealed class DxfFormatHandler : IFormatCatalog
{
    private readonly FileFormat[] supportedFormats = new FileFormat[1]
    {
        FileFormat.DXFCadR11,
    };

    [SpecialName]
    public FileFormat[] GetSupportedFormats() => supportedFormats;

    public ImageOptionsBase GetRasterOptions(
      VectorRasterizationOptions rasterizationOptions)
    {
        return new DxfOptions()
        {
            VectorRasterizationOptions = rasterizationOptions,
            OutputMode = CadOutputMode.Render,
        };
    }
}
