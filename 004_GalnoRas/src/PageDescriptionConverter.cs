/// <summary>
/// A conversion pipeline between PostScript or PCL page-description types and PDF file types. Each
/// document passes through three target processors in a fixed order, with no post-processing, over
/// the items that ItemSequence produces.
/// </summary>
internal sealed class PageDescriptionConverter : ConversionPipeline3 {
    /// <summary>
    /// Pairs every PdfFileType except those in PdfFileType.ExcludedSourceTypes with the PostScript
    /// and PCL types, as primary conversions.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.PdfFileType>(GalnoRas.Conversion.FileTypes.PdfFileType.ExcludedSourceTypes), (System.Collections.Generic.IEnumerable<GalnoRas.Conversion.FileTypes.FileType>)new GalnoRas.Conversion.FileTypes.FileType[]{GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Ps, GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Pcl});

    /// <summary>
    /// The processors are yielded lazily in this order: PDF preprocessing, page trimming, then the
    /// options holder. The last two read the converter settings when the sequence is enumerated.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetTargets() {
        yield return new PdfConversionPreprocessor();
        yield return new DocumentPageTrimmer(this.GetConverterSettings());
        yield return new ConverterOptionsHolder(this.GetConverterSettings());
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetPostProcessors() {
        // Yields an empty sequence, so this pipeline has no post-processing step.
        yield break;
    }

    protected override System.Collections.Generic.IEnumerable<IConvertProcessor> GetItems() {
        return ItemSequence.ProduceItems();
    }
}
