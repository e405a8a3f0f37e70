using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Provides the conversion support for note file types.
/// </summary>
internal sealed class ConversionProvider7 : ConversionPipeline3
{
    /// <summary>
    /// Provides a collection of conversions supported for note file types.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.GetAll<NoteFileType>(),
        FileType.CreateExcludingEnumerable<PdfFileType>(PdfFileType.ExcludedTargetTypes));

    /// <summary>
    /// Gets the target processors; there are none.
    /// </summary>
    /// <returns>An empty collection.</returns>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // No target processors are produced. The iterator ends at once, so callers get an empty
        // sequence.
        yield break;
    }

    /// <summary>
    /// Gets the processors applied during the conversion.
    /// </summary>
    /// <returns>A collection of processors.</returns>
    protected override IEnumerable<IConvertProcessor> GetProcessors()
    {
        // Trimming is yielded before the adapter, so pages are trimmed before the converter
        // adapter runs. Because this is an iterator, the settings are fetched again on each
        // enumeration.
        yield return new DocumentPageTrimmer(this.GetConverterSettings());
        yield return new ConverterAdapter(this.GetConverterSettings());
    }

    /// <summary>
    /// Gets the conversion steps created from the converter settings.
    /// </summary>
    /// <returns>A collection of conversion steps.</returns>
    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipeline.CreateSteps(this.GetConverterSettings());
    }
}
