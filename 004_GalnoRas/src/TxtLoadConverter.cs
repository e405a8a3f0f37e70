/*
 * Loader for plain-text inputs (Txt, Log and Sql files). CreateLoader wraps the conversion loader
 * in a TextDocumentConverter, making sure TxtLoadOptions are attached first.
 */
using System.Collections.Generic;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;

internal sealed partial class TxtLoadConverter : LoaderBase
{
    public static readonly IEnumerable<FileType> CanLoad = new FileType[]
    {
        WordProcessingFileType.Txt, DatabaseFileType.Log, DatabaseFileType.Sql
    };

    /// <summary>
    /// Load document from text file
    /// </summary>
    /// <param name="loader">Conversion loader</param>
    public override IConvertibleDocument CreateLoader(ConversionLoader loader)
    {
        // The cast yields null both when no options were given and when the options are of another
        // type. In both cases default TxtLoadOptions replace them.
        var options = loader.GetLoadOptions() as TxtLoadOptions;
        if (options == null)
        {
            options = new TxtLoadOptions();
        }

        return new TextDocumentConverter(loader.WithLoadOptions(options));
    }

    public static TxtLoadConverter Create(ConverterSettings settings)
    {
        return new TxtLoadConverter(settings);
    }
}
