/*
 * Declares which file type pairs can be converted, and supplies the processors that run them.
 * Preprocessors come from GetTargets, then the processors, then the per-conversion processors
 * built from the converter settings.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Conversion rules.
/// </summary>
internal sealed class ConversionRuleSet : ConversionPipeline3
{
    /// <summary>
    /// Pairs PDF source types, minus PdfFileType.ExcludedSourceTypes, with presentation target
    /// types, minus PresentationFileType.ExcludedTargetTypes.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        FileType.CreateExcludingEnumerable<PdfFileType>(PdfFileType.ExcludedSourceTypes),
        FileType.CreateExcludingEnumerable<PresentationFileType>(PresentationFileType.ExcludedTargetTypes));

    /// <summary>
    /// Gets the preprocessors.
    /// </summary>
    /// <returns></returns>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // The PDF preprocessor is the only target this set yields.
        yield return new PdfConversionPreprocessor();
    }

    /// <summary>
    /// Gets the processors.
    /// </summary>
    /// <returns></returns>
    protected override IEnumerable<IConvertProcessor> GetProcessors()
    {
        // The trimmer is yielded before the settings holder, so any enumeration sees them in that
        // order.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConverterSettingsHolder3(GetConverterSettings());
    }

    /// <summary>
    /// Gets the conversions.
    /// </summary>
    /// <returns></returns>
    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        // Each call to GetItems builds a new processor sequence from the current converter
        // settings.
        return ConversionBuilder.CreateProcessors(GetConverterSettings());
    }
}
