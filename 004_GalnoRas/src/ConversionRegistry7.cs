/*
 * Declares which presentation source types pair with the non-excluded e-book target types, and
 * supplies the processors that the ConversionPipeline3 base runs: a metadata cleaner, a four-step
 * chain, and ConverterPipeline3's shared steps. Each step that takes settings is given
 * GetConverterSettings().
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Conversion steps from presentations to e-books.
/// </summary>
internal sealed class ConversionRegistry7 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        FileType.GetAll<PresentationFileType>(),
        FileType.CreateExcludingEnumerable<EBookFileType>(EBookFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new MetadataCleaner();
    }

    protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
    {
        // The steps are yielded lazily in this order, so each enumeration creates fresh processor
        // instances.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new CommentStripper();
        yield return new ConverterAdapter(GetConverterSettings());
        yield return new EBookConvertStep(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipeline3.EnumerateSteps(GetConverterSettings());
    }
}
