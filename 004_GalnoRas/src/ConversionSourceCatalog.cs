/*
 * Builds a conversion pipeline whose sources are the spreadsheet file types minus an excluded set,
 * paired with four web file types (Htm, Html, Mhtml, Mht). A single spreadsheet converter is the
 * target, and the core steps come from ConverterSteps using the shared converter settings.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionSourceCatalog : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.CreateExcludingEnumerable<SpreadsheetFileType>(SpreadsheetFileType.ExcludedSourceTypes), new FileType[] { WebFileType.Htm, WebFileType.Html, WebFileType.Mhtml, WebFileType.Mht });

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new SpreadsheetConverter2();
    }

    protected override IEnumerable<IConvertProcessor> GetPreprocessingSteps()
    {
        // The steps are yielded in this order, so page trimming comes before comment stripping,
        // routing and the settings holder.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new CommentStripper();
        yield return new ConversionRouter(GetConverterSettings());
        yield return new ConverterSettingsHolder(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterSteps.GetConverterSteps(GetConverterSettings());
    }
}
