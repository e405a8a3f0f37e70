/// <summary>
/// Declares which file-type conversions this pipeline offers and supplies its processors. The
/// static constructor builds the pair table once per type load. GetTargets yields nothing.
/// __ne7d2620a3cade0dce58de518 yields one settings holder, and GetItems hands the same converter
/// settings to ConverterPipelines.CreateConverters.
/// </summary>
internal sealed class ConversionSource : ConversionPipeline3 {
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions;
    static ConversionSource() {
        // Pst, Ost and Olm are left out as email source types, so no pair is made from them.
        GalnoRas.Conversion.FileTypes.FileType[] excluded = new GalnoRas.Conversion.FileTypes.EmailFileType[]{GalnoRas.Conversion.FileTypes.EmailFileType.Pst, GalnoRas.Conversion.FileTypes.EmailFileType.Ost, GalnoRas.Conversion.FileTypes.EmailFileType.Olm};
        // Spreadsheet types listed in SpreadsheetFileType.ExcludedTargetTypes are left out of the
        // second enumerable.
        Conversions = ConversionPair.CreateSecondaryPairs(GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.EmailFileType>(excluded), GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.SpreadsheetFileType>(GalnoRas.Conversion.FileTypes.SpreadsheetFileType.ExcludedTargetTypes));
    }
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets() {
        // A bare yield break makes this an iterator that returns an empty sequence.
        yield break;
    }
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518() {
        yield return new ConverterSettingsHolder2(GetConverterSettings());
    }
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems() {
        return ConverterPipelines.CreateConverters(GetConverterSettings());
    }
}
