/*
 * Declares a conversion pipeline whose static Conversions pairs XML and JSON sources with SVG, and
 * whose three overrides hand the base class its targets, processors and items.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionSourceProvider : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(
        new FileType[] { WebFileType.Xml, WebFileType.Json },
        new FileType[] { PageDescriptionLanguageFileType.Svg });

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new QuavaLioptionsResolver(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetProcessors()
    {
        // These yields run only when the sequence is enumerated, so each GetConverterSettings call
        // reads the settings as they stand at that moment.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new SpreadsheetConverter2();
        yield return new ConverterContext(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ItemSequences.GetItems();
    }
}
