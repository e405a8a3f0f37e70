/// <summary>
/// Declares the GIS-to-image conversions. CreatePrimaryPairs builds them from the GIS source types
/// minus GisFileType.ExcludedSourceTypes and the image target types minus
/// ImageFileType.ExcludedTargetTypes. As pipeline stages, GetTargets yields one ConverterContext,
/// the __ne7d2620a3cade0dce58de518 stage yields nothing, and GetItems delegates to
/// PipelineFactory2.CreateSteps.
/// </summary>
internal sealed class GisToImageConverter : ConversionPipeline3 {
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.GisFileType>(GalnoRas.Conversion.FileTypes.GisFileType.ExcludedSourceTypes), GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.ImageFileType>(GalnoRas.Conversion.FileTypes.ImageFileType.ExcludedTargetTypes));

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets() {
        // This is an iterator, so GetConverterSettings is read only when the sequence is
        // enumerated, not when GetTargets is called.
        yield return new ConverterContext(GetConverterSettings());
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518() {
        yield break;
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems() {
        return PipelineFactory2.CreateSteps(GetConverterSettings());
    }
}
