/*
 * Loads PCL files and creates PclConverter instances. The first successful call configures fonts
 * for the whole process.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class PclConverter : LoaderBase
{
    private static bool _fontsSet;

    public static readonly IEnumerable<FileType> CanLoad = new FileType[] { PageDescriptionLanguageFileType.Pcl };

    private static readonly object FontsSetLock = new object();

    public override IConvertibleDocument CreateDocument(ConversionLoader loader)
    {
        return new PclDocumentLoader(loader);
    }

    public static PclConverter CreateWithFonts(GalnoRas.Conversion.ConverterSettings settings)
    {
        // The lock and static flag together make font configuration happen once per process. The
        // flag is set only after success, so a failed attempt is retried on the next call.
        lock (PclConverter.FontsSetLock)
        {
            if (!PclConverter._fontsSet)
            {
                try
                {
                    new DraneZo.Document();
                    // Union merges the configured directories with the system font folders and
                    // drops duplicate entries.
                    FontConfigurator.ConfigurePdfFonts(settings.FontDirectories.Union(FontLoader.GetSystemFontFolders()).ToList());
                    PclConverter._fontsSet = true;
                }
                catch
                {
                }
            }
        }

        return new PclConverter(settings);
    }
}
