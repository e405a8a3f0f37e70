/*
 * Declares conversions from the CAD file types to the presentation file types not listed in
 * ExcludedTargetTypes, and gives the pipeline its processors.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionCatalog11 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        FileType.GetAll<CadFileType>(),
        FileType.CreateExcludingEnumerable<PresentationFileType>(PresentationFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // Yields nothing, so the targets stage gets an empty sequence.
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetPostProcessors()
    {
        // The settings holder comes before the page trimmer, and both get the same converter
        // settings.
        yield return new ConverterSettingsHolder3(this.GetConverterSettings());
        yield return new DocumentPageTrimmer(this.GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConversionBuilder.Build(this.GetConverterSettings());
    }
}
