/*
 * Loads PDF documents, the only type listed in CanLoad. Load wraps the loader with PdfLoadOptions.
 * CreateWithFonts first configures PDF fonts once per process and then returns a new loader.
 */
using System.Collections.Generic;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

internal sealed partial class PdfLoader3 : LoaderBase
{
    private static bool _fontsSet;

    public static readonly IEnumerable<FileType> CanLoad = new FileType[1] { PdfFileType.Pdf };

    private static readonly object FontsSetLock = new object();

    public override IConvertibleDocument Load(ConversionLoader loader)
    {
        // Load options that are null or not PDF options are replaced with defaults instead of
        // being rejected.
        PdfLoadOptions pdfLoadOptions = loader.GetLoadOptions() as PdfLoadOptions ?? new PdfLoadOptions();
        return new PdfDocumentHandler(loader.WithLoadOptions(pdfLoadOptions));
    }

    public static PdfLoader3 CreateWithFonts(ConverterSettings settings)
    {
        // The lock keeps concurrent callers from configuring fonts at the same time. A failure is
        // swallowed and leaves _fontsSet false, so the next call tries again, and a loader is
        // returned in every case.
        lock (FontsSetLock)
        {
            if (!_fontsSet)
            {
                try
                {
                    FontConfigurator.ConfigurePdfFonts(settings.FontDirectories);
                    _fontsSet = true;
                }
                catch
                {
                }
            }
        }

        return new PdfLoader3(settings);
    }
}
