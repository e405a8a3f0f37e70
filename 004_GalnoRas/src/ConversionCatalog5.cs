/*
 * Declares conversions from every note file type to each presentation type outside
 * PresentationFileType.ExcludedTargetTypes. It also supplies the processors and items that the
 * ConversionPipeline3 base runs for them.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class ConversionCatalog5 : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        FileType.GetAll<NoteFileType>(),
        FileType.CreateExcludingEnumerable<PresentationFileType>(PresentationFileType.ExcludedTargetTypes));

    /// <summary>
    /// Yields nothing, so this pipeline contributes no targets of its own.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetProcessors()
    {
        // Each processor gets the result of its own GetConverterSettings call, and they are
        // yielded in this fixed order.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConverterSettingsHolder4(GetConverterSettings());
        yield return new ConverterSettingsHolder3(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConversionBuilder.Build(GetConverterSettings());
    }
}
