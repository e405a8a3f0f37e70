/*
 * Declares, for a conversion pipeline base class, which conversions are supported and which
 * processors perform them. Conversions pairs SVG, as the only target, with these sources: every
 * image file type outside ImageFileType.ExcludedSourceTypes, plus EPS, SVG and CGM. GetConverters
 * yields five processors in a fixed order, while GetTargets and GetItems yield none.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class ConverterProvider : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.ImageFileType>(GalnoRas.Conversion.FileTypes.ImageFileType.ExcludedSourceTypes).Concat(new GalnoRas.Conversion.FileTypes.FileType[]
    {
        GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Eps,
        GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Svg,
        GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Cgm,
    }), new GalnoRas.Conversion.FileTypes.FileType[]
    {
        GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Svg,
    });

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetConverters()
    {
        // Each of the first three processors gets the result of its own GetConverterSettings call;
        // the last two are built without settings.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new VectorizationConverter(GetConverterSettings());
        yield return new ConverterContext(GetConverterSettings());
        yield return new ConverterStepFour();
        yield return new PageDescriptionSizer();
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}
