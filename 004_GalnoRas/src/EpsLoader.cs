/*
 * Registers EPS as the one loadable file type and hands each conversion load to a new
 * EpsLoadHandler.
 */
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;

internal sealed partial class EpsLoader : LoaderBase
{
    public static readonly IEnumerable<FileType> CanLoad = new FileType[] { PageDescriptionLanguageFileType.Eps };

    public override IConvertibleDocument CreateLoader(ConversionLoader loader)
    {
        return new EpsLoadHandler(loader);
    }

    /// <summary>
    /// Each call builds a new loader from the given settings.
    /// </summary>
    public static EpsLoader Create(ConverterSettings settings)
    {
        return new EpsLoader(settings);
    }
}
