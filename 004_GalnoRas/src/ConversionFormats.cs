/*
 * Declares a conversion route between diagram source types and e-book target types, with each list
 * leaving out its excluded entries. It runs no preprocessing. Its target work is a page trim
 * followed by the e-book conversion step, in that order, and its items come from the shared step
 * list. Each enumeration builds new processors from the current converter settings.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Conversion route from diagram sources to e-book targets.
/// </summary>
internal sealed class ConversionFormats : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        FileType.CreateExcludingEnumerable<DiagramFileType>(DiagramFileType.ExcludedSourceTypes),
        FileType.CreateExcludingEnumerable<EBookFileType>(EBookFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // Trimming is yielded before the e-book step, so pages are trimmed before conversion.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new EBookConvertStep(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetPreprocessors()
    {
        // Returns an empty sequence rather than null.
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipeline3.EnumerateSteps(GetConverterSettings());
    }
}
