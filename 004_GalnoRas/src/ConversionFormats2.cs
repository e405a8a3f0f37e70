/*
 * Declares a conversion pipeline whose pairs map each file type returned by
 * FileType.GetAll<ProjectManagementFileType>() to SVG. Its target processors run as a converter
 * context built from the converter settings, then ConverterStepFour, then PageDescriptionSizer,
 * while the additional and item stages yield nothing.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionFormats2 : ConversionPipeline3
{
    /// <summary>
    /// CreatePrimaryPairs combines the source type list with a single-element target array holding
    /// only Svg.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        GalnoRas.Conversion.FileTypes.FileType.GetAll<ProjectManagementFileType>(),
        new GalnoRas.Conversion.FileTypes.FileType[] { PageDescriptionLanguageFileType.Svg });

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new ConverterContext(GetConverterSettings());
        yield return new ConverterStepFour();
        yield return new PageDescriptionSizer();
    }

    protected override IEnumerable<IConvertProcessor> GetAdditional()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}
