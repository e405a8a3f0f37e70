/// <summary>
/// Exposes a static set of conversion pairs that CreatePrimaryPairs builds from every
/// CompressionFileType value and from the PageDescriptionLanguageFileType values left after
/// excluding ExcludedTargetTypes. Its three overridden processor enumerations yield no items, so
/// the pipeline gets empty sequences of targets, sources and items.
/// </summary>
internal sealed class ConversionRegistry12 : ConversionPipeline3 {
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(GalnoRas.Conversion.FileTypes.FileType.GetAll<GalnoRas.Conversion.FileTypes.CompressionFileType>(), GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType>(GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.ExcludedTargetTypes));
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets() {
        yield break;
    }
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetSources() {
        yield break;
    }
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems() {
        yield break;
    }
}
