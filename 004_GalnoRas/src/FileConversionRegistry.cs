/*
 * Declares a conversion pipeline whose pairs come from PdfFileType members, less
 * PdfFileType.ExcludedSourceTypes, and EBookFileType members, less
 * EBookFileType.ExcludedTargetTypes. Its overrides supply a preprocessor, a page trimmer and an
 * e-book step, plus ConverterPipeline3's steps.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class FileConversionRegistry : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.CreateExcludingEnumerable<PdfFileType>(PdfFileType.ExcludedSourceTypes), FileType.CreateExcludingEnumerable<EBookFileType>(EBookFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new PdfConversionPreprocessor();
    }

    protected override IEnumerable<IConvertProcessor> GetConverters()
    {
        // Both converters and the shared steps receive settings from GetConverterSettings().
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new EBookConvertStep(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipeline3.EnumerateSteps(GetConverterSettings());
    }
}
