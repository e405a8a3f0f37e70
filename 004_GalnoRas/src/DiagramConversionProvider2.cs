/*
 * Declares which diagram file types convert to which, and gives the pipeline one ordered processor
 * chain: page trimming, watermarking, then trial page-range handling.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class DiagramConversionProvider2 : ConversionPipeline3 {

    /// <summary>
    /// Built from all DiagramFileType values except the excluded source and target sets.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        
        FileType.CreateExcludingEnumerable<DiagramFileType>(DiagramFileType.ExcludedSourceTypes),
        FileType.CreateExcludingEnumerable<DiagramFileType>(DiagramFileType.ExcludedTargetTypes)
        );
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    /// <summary>
    /// Each enumeration creates new processors, in this order.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518() {
        yield return new DocumentPageTrimmer(this.GetConverterSettings());

        yield return new WatermarkApplier3();

        yield return new TrialPageRangeConverter(this.GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems() {
        yield break;
    }
}
