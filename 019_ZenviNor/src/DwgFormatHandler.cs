using ZenviNor.ImageOptions;
using FileFormat = ZenviNor.FileFormat;

/// <summary>
/// Dwg format handler.
/// </summary>
internal sealed class DwgFormatHandler : IFormatCatalog
{
    /// <summary>
    /// Supported formats
    /// </summary>
    private readonly FileFormat[] supportedFormats = { FileFormat.CadR2018 };

    public FileFormat[] GetSupportedFormats()
    {
        return supportedFormats;
    }

    /// <summary>
    /// Loads the options.
    /// </summary>
    /// <param name="options">The options.</param>
    /// <returns>
    /// instance of the <see cref="T:ZenviNor.ImageOptions.ImageOptionsBase" />.
    /// </returns>
    public ZenviNor.ImageOptions.ImageOptionsBase GetRasterOptions(ZenviNor.ImageOptions.VectorRasterizationOptions options)
    {
        var result = new DwgOptions();
        result.VectorRasterizationOptions = options;
        result.OutputMode = CadOutputMode.Render;
        return result;
    }
}
