/*
 * Declares which conversions this pipeline handles and supplies the processors it runs.
 * Conversions pairs PDF source types, minus PdfFileType.ExcludedSourceTypes, with word-processing
 * target types, minus WordProcessingFileType.ExcludedTargetTypes. Two of the three overrides build
 * their processors from the shared converter settings.
 */
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;

internal sealed class ConversionRegistry6 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.CreateExcludingEnumerable<PdfFileType>(PdfFileType.ExcludedSourceTypes), FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new PdfConversionPreprocessor();
    }

    protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
    {
        // These are iterator methods, so new processors are created on each enumeration, with the
        // trimmer yielded before the options holder.
        yield return new DocumentPageTrimmer(this.GetConverterSettings());
        yield return new ConverterOptionsHolder(this.GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipeline2.CreatePipeline(this.GetConverterSettings());
    }
}
