/*
 * Declares conversions from CHM, HTM, HTML, MHTML and MHT files to spreadsheet types other than
 * SpreadsheetFileType.ExcludedTargetTypes. Sources wrap the converter settings, items come from
 * ConverterPipelines.CreateConverters with the same settings, and HtmlPostProcessor is the only
 * target.
 */
using GalnoRas.Conversion.FileTypes;

internal sealed class WebFileConversions : ConversionPipeline3
{
    // Public Fields
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(new FileType[] { WebFileType.Chm, WebFileType.Htm, WebFileType.Html, WebFileType.Mhtml, WebFileType.Mht }, FileType.CreateExcludingEnumerable<SpreadsheetFileType>(SpreadsheetFileType.ExcludedTargetTypes));

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new HtmlPostProcessor();
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetSources()
    {
        yield return new ConverterSettingsHolder2(GetConverterSettings());
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems() => ConverterPipelines.CreateConverters(GetConverterSettings());
}
