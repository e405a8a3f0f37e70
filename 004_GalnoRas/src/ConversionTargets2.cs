/// <summary>
/// Declares conversions from all CAD file types to every PDF file type not listed in
/// PdfFileType.ExcludedTargetTypes. It supplies three processor sequences to its pipeline base: no
/// targets, an adapter followed by a page trimmer, and the steps ConverterPipeline builds, each
/// from the current converter settings.
/// </summary>
internal sealed class ConversionTargets2 : ConversionPipeline3
{
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(GalnoRas.Conversion.FileTypes.FileType.GetAll<GalnoRas.Conversion.FileTypes.CadFileType>(), GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.PdfFileType>(GalnoRas.Conversion.FileTypes.PdfFileType.ExcludedTargetTypes));

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets()
    {
        // Empty
        yield break;
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
    {
        yield return new ConverterAdapter(GetConverterSettings());
        yield return new DocumentPageTrimmer(GetConverterSettings());
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipeline.CreateSteps(GetConverterSettings());
    }
}
