/*
 * Builds a conversion from every GIS file type, except the listed excluded source types, to SVG.
 * The pipeline supplies no target processors, a single converter context, and the items from the
 * shared item sequences.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionSettings : ConversionPipeline3 {
    /// <summary>
    /// Creates one primary pair per eligible GIS source type, each targeting the single SVG output
    /// type.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions =
        ConversionPair.CreatePrimaryPairs(FileType.CreateExcludingEnumerable<GisFileType>(GisFileType.ExcludedSourceTypes), new FileType[] { PageDescriptionLanguageFileType.Svg });

    protected override IEnumerable<IConvertProcessor> GetTargets() {
        // Yields nothing, so this pipeline contributes no target processors.
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetConverters() {
        yield return new ConverterContext(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems() {
        return ItemSequences.GetItems();
    }
}
