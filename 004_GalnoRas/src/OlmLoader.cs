using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;
using System.Collections.Generic;

internal sealed partial class OlmLoader : LoaderBase
{
    public static readonly IEnumerable<FileType> CanLoad = new FileType[1] { EmailFileType.Olm };

    public override IConvertibleDocument Load(ConversionLoader loader)
    {
        OlmLoadOptions olmLoadOptions;
        // Missing options, or options of another type, are replaced by defaults, so the document
        // loader always receives OlmLoadOptions.
        if ((olmLoadOptions = loader.GetLoadOptions() as OlmLoadOptions) == null)
        {
            olmLoadOptions = new OlmLoadOptions();
        }
        return new OlmDocumentLoader(loader.WithLoadOptions(olmLoadOptions));
    }

    public static OlmLoader Create(ConverterSettings settings)
    {
        return new OlmLoader(settings);
    }
}
