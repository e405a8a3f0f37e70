/// <summary>
/// Declares a conversion pipeline from five web formats (CHM, HTM, HTML, MHTML, MHT) to the
/// EBookFileType values left after excluding ExcludedTargetTypes, and supplies its processors.
/// GetTargets and GetConverters are iterators. New processor instances are built, and
/// GetConverterSettings is read, each time their sequences are enumerated rather than when the
/// methods are called. The e-book step runs before page numbering, while GetItems fetches its
/// settings immediately.
/// </summary>
internal sealed class WebFileConversions4 : ConversionPipeline3
{
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        new GalnoRas.Conversion.FileTypes.FileType[]
        {
            GalnoRas.Conversion.FileTypes.WebFileType.Chm,
            GalnoRas.Conversion.FileTypes.WebFileType.Htm,
            GalnoRas.Conversion.FileTypes.WebFileType.Html,
            GalnoRas.Conversion.FileTypes.WebFileType.Mhtml,
            GalnoRas.Conversion.FileTypes.WebFileType.Mht
        },
        GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.EBookFileType>(
            GalnoRas.Conversion.FileTypes.EBookFileType.ExcludedTargetTypes));

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new HtmlPostProcessor();
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetConverters()
    {
        WebFileConversions4 self = this;
        yield return new EBookConvertStep(self.GetConverterSettings());
        yield return new PageNumberingConverter();
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems()
    {
        System.Collections.Generic.IEnumerable<IConvertProcessor> result = ConverterPipeline3.EnumerateSteps(GetConverterSettings());
        return result;
    }
}
