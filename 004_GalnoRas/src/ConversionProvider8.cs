/*
 * Declares a conversion pipeline with its supported pairs: diagram source types minus
 * DiagramFileType.ExcludedSourceTypes, crossed with PDF target types minus
 * PdfFileType.ExcludedTargetTypes. It supplies no targets, two processors built from the
 * pipeline's converter settings, and items delegated to ConverterPipeline.CreateSteps.
 */
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
internal sealed class ConversionProvider8 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.CreateExcludingEnumerable<DiagramFileType>(DiagramFileType.ExcludedSourceTypes), FileType.CreateExcludingEnumerable<PdfFileType>(PdfFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // An empty sequence is yielded, so the base pipeline receives no targets from this
        // provider.
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetProcessors()
    {
        var pipeline = this;
        // The processors are yielded lazily, trimmer first and adapter second, and each gets the
        // current converter settings.
        yield return new DocumentPageTrimmer(pipeline.GetConverterSettings());

        yield return new ConverterAdapter(pipeline.GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        var pipeline = this;
        IEnumerable<IConvertProcessor> steps = ConverterPipeline.CreateSteps(pipeline.GetConverterSettings());
        return steps;
    }
}
