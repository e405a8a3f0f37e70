/*
 * Loads word-processing and e-book documents for conversion. Create configures fonts under a lock,
 * guarded by a static flag, before it builds a converter. CreateDocument fills in default load
 * options, registers the hyphenation dictionaries those options carry, and wraps the loader with
 * the chosen options in a ConvertingDocument.
 */
using System.Collections.Generic;
using ZenbeMex;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Load;


internal sealed partial class WordProcessingConverter : LoaderBase
{
    /// <summary>
    /// Formats this loader accepts: Word formats, RTF, OpenDocument text and template, and the Mobi
    /// and AZW3 e-book formats.
    /// </summary>
    public static readonly IEnumerable<FileType> CanLoad = new FileType[] { WordProcessingFileType.Doc, WordProcessingFileType.Docm, WordProcessingFileType.Docx, WordProcessingFileType.Dot,
        WordProcessingFileType.Dotm, WordProcessingFileType.Dotx, WordProcessingFileType.Rtf, WordProcessingFileType.Odt, WordProcessingFileType.Ott, EBookFileType.Mobi, EBookFileType.Azw3 };


    /// <summary>
    /// Shared by all instances; it is set only after font configuration succeeds.
    /// </summary>
    static bool _fontsSet;
    static readonly object FontsSetLock = new object();

    static readonly object HyphenationDictionariesLock = new object();

    public override IConvertibleDocument CreateDocument(ConversionLoader loader)
    {
        WordProcessingLoadOptions wordProcessingLoadOptions = loader.GetLoadOptions() as WordProcessingLoadOptions;
        // Missing load options, or options that are not for word processing, are replaced by
        // defaults with Format set to Docx.
        if (wordProcessingLoadOptions == null) { wordProcessingLoadOptions = new WordProcessingLoadOptions { Format = WordProcessingFileType.Docx }; }
        // Registration goes through static Hyphenation calls, so the lock stops two documents from
        // registering the same key at the same time.
        lock (HyphenationDictionariesLock)
        {
            // Configure hyphenation when need
            if (wordProcessingLoadOptions.HyphenationOptions.AutoHyphenation)
            {
                foreach (var hyphenationDictionary in wordProcessingLoadOptions.HyphenationOptions.HyphenationDictionaries)
                {
                    // An existing dictionary for the key is unregistered first, so the latest
                    // options replace it.
                    if (Hyphenation.IsDictionaryRegistered(hyphenationDictionary.Key))
                        Hyphenation.UnregisterDictionary(hyphenationDictionary.Key);
                    Hyphenation.RegisterDictionary(hyphenationDictionary.Key, hyphenationDictionary.Value);
                }
            }
        }

        return new ConvertingDocument(loader.WithLoadOptions(wordProcessingLoadOptions));
    }

    public static WordProcessingConverter Create(ConverterSettings settings)
    {
        lock (FontsSetLock)
        {
            if (!_fontsSet)
            {
                try
                {
                    FontConfigurator.ConfigureWordsFonts(settings.FontDirectories);
                    // If configuration throws, the flag stays false and the next Create call tries
                    // again.
                    _fontsSet = true;
                }
                catch
                {
                    // ignored
                }
            }
        }

        return new WordProcessingConverter(settings);
    }
}
