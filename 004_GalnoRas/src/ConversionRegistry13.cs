/*
 * Configures one conversion pipeline. The static Conversions builds source and target pairs from
 * word-processing types, minus their excluded sources, and e-book types, minus their excluded
 * targets. The overrides supply the processor sequences the base pipeline runs.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionRegistry13 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedSourceTypes), FileType.CreateExcludingEnumerable<EBookFileType>(EBookFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // Each enumeration creates fresh processors, in this order: load preparation, comment
        // removal, then page trimming with the current converter settings.
        yield return new WordLoadPreparer();
        yield return new CommentStripper();
        yield return new DocumentPageTrimmer(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetPostProcessors()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        // Steps come from ConverterPipeline3, using the same settings that the page trimmer
        // receives.
        return ConverterPipeline3.EnumerateSteps(GetConverterSettings());
    }
}
