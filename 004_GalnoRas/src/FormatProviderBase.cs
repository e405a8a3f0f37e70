/*
 * Sets up a conversion pipeline from the CAD file types to SVG. Its converter steps are yielded in
 * a fixed order, and its target and item sequences are empty.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class FormatProviderBase : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions =
        ConversionPair.CreatePrimaryPairs(FileType.GetAll<CadFileType>(), new FileType[] { PageDescriptionLanguageFileType.Svg });

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetConverters()
    {
        // The settings-based context is yielded first, before the two steps that follow it.
        yield return new ConverterContext(GetConverterSettings());
        yield return new ConverterStepFour();
        yield return new PageDescriptionSizer();
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        yield break;
    }
}
