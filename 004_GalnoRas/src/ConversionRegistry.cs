/*
 * Registers conversions from EPUB, MOBI and AZW3 sources to word-processing targets other than the
 * excluded ones, and supplies the processor lists a conversion pipeline draws on.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionRegistry : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        new FileType[3]
        {
            GalnoRas.Conversion.FileTypes.EBookFileType.Epub,
            GalnoRas.Conversion.FileTypes.EBookFileType.Mobi,
            GalnoRas.Conversion.FileTypes.EBookFileType.Azw3
        },
        FileType.CreateExcludingEnumerable<WordProcessingFileType>(GalnoRas.Conversion.FileTypes.WordProcessingFileType.ExcludedTargetTypes)
    );

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // Contributes no target processors.
        yield break;
    }

    /// <summary>
    /// Preprocessors are yielded in order, page trimming first and then the options holder, each
    /// given its own GetConverterSettings result.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetPreprocessors()
    {
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConverterOptionsHolder(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        // The main steps come entirely from ConverterPipeline2 for the current settings.
        IEnumerable<IConvertProcessor> result = ConverterPipeline2.CreatePipeline(GetConverterSettings());
        return result;
    }
}
