/// <summary>
/// Supplies one conversion list and a processor chain for ConversionPipeline3. The static
/// constructor fills Conversions once by passing Pst, Ost and Olm to
/// FileType.CreateExcludingEnumerable and pairing the result with Svg through
/// ConversionPair.CreatePrimaryPairs. GetTargets and GetItems yield nothing.
/// </summary>
internal sealed class ConversionProvider10 : ConversionPipeline3
{
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions;

    static ConversionProvider10()
    {
        GalnoRas.Conversion.FileTypes.FileType[] emailFileTypeArray = new GalnoRas.Conversion.FileTypes.EmailFileType[] { GalnoRas.Conversion.FileTypes.EmailFileType.Pst, GalnoRas.Conversion.FileTypes.EmailFileType.Ost, GalnoRas.Conversion.FileTypes.EmailFileType.Olm };
        ConversionProvider10.Conversions = ConversionPair.CreatePrimaryPairs(GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.EmailFileType>(emailFileTypeArray), new GalnoRas.Conversion.FileTypes.FileType[] { GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Svg });
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetProcessors()
    {
        // The processors come out in this order. Each enumeration builds new instances, and the
        // first two each call GetConverterSettings separately.
        yield return new ConverterOptionsHolder(this.GetConverterSettings());
        yield return new DocumentPageTrimmer(this.GetConverterSettings());
        yield return new WatermarkApplier();
        yield return new PageMarginApplier();
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}
