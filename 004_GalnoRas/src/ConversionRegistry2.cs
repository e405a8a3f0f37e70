/*
 * Defines a conversion pipeline whose supported pairs are built once from two filtered file-type
 * lists. It gives the base pipeline two target processors, no output-resource processors and the
 * shared item sequence.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class ConversionRegistry2 : ConversionPipeline3
{
    #region fields
    /// <summary>
    /// The second list is built from the excluded target types with Svg, Ps and Pcl appended, so
    /// those three are treated the same way.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs
        (GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.PdfFileType>
        (GalnoRas.Conversion.FileTypes.PdfFileType.ExcludedSourceTypes),
        GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType>
        (GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.ExcludedTargetTypes.
        Concat<GalnoRas.Conversion.FileTypes.FileType>(new GalnoRas.Conversion.FileTypes.FileType[] { 
                GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Svg,
                GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Ps,
                GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Pcl })
        .ToArray()));

    #endregion
    #region methods

    /// <summary>
    /// The preprocessor always comes before the trimmer; the converter settings are read only when
    /// enumeration reaches the trimmer.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new PdfConversionPreprocessor();
        yield return new DocumentPageTrimmer(this.GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetSupportedOutputResources()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ItemSequence.ProduceItems();
    }

    #endregion
}
