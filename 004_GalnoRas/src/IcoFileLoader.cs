/*
 * Opens ICO images for conversion by giving the loader image load options and building an ICO
 * document provider from it.
 */
using System.Collections.Generic;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

internal sealed partial class IcoFileLoader : LoaderBase
{
    public static readonly IEnumerable<FileType> CanLoad = new FileType[] { ImageFileType.Ico };

    public override IConvertibleDocument Load(ConversionLoader loader)
    {
        ImageLoadOptions loadOptions = null;
        // Options that the caller supplies as ImageLoadOptions are used unchanged, even if their
        // Format differs. Only when the options are missing or of another type are defaults with
        // the ICO format created.
        loadOptions = loader.GetLoadOptions() as ImageLoadOptions;
        if (loadOptions == null)
        {
            loadOptions = new ImageLoadOptions();
            loadOptions.Format = ImageFileType.Ico;
        }

        return new IcoDocumentInfoProvider(loader.WithLoadOptions(loadOptions));
    }

    public static IcoFileLoader Create(ConverterSettings settings)
    {
        return new IcoFileLoader(settings);
    }
}
