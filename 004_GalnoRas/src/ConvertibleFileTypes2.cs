/*
 * Declares which conversions start from page-description formats and which processors carry them
 * out. Conversions pairs the Xps, Oxps, Pcl, Ps and Tex sources, via CreatePrimaryPairs, with
 * every presentation file type except those in ExcludedTargetTypes. The three overrides supply the
 * pipeline's parts: one PDF preprocessor as target, a page trimmer followed by a settings holder
 * as processors, and the items that ConversionBuilder builds from the same converter settings.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Represents supported conversions for different PageDescriptionLanguages
/// </summary>
internal sealed class ConvertibleFileTypes2 : ConversionPipeline3
{
    /// <summary>
    /// List of supported conversions
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(new GalnoRas.Conversion.FileTypes.FileType[]
    {
        GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Xps,
        GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Oxps,
        GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Pcl,
        GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Ps,
        GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Tex
    }, GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.PresentationFileType>(GalnoRas.Conversion.FileTypes.PresentationFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new PdfConversionPreprocessor();
    }

    protected override IEnumerable<IConvertProcessor> GetProcessors()
    {
        // These are iterator methods, so each enumeration creates new processor objects and calls
        // GetConverterSettings again.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConverterSettingsHolder3(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConversionBuilder.Build(GetConverterSettings());
    }
}
