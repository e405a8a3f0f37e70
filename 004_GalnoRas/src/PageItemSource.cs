/*
 * Defines a conversion pipeline from page-description-language files to e-book formats. It has no
 * target processors. Its converters run the e-book conversion step and then page trimming, and its
 * items come from the shared ConverterPipeline3 steps.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class PageItemSource : ConversionPipeline3
{
    /// <summary>
    /// Built once: primary pairs from every page-description-language type to every e-book type
    /// except those in ExcludedTargetTypes.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.GetAll<PageDescriptionLanguageFileType>(), FileType.CreateExcludingEnumerable<EBookFileType>(EBookFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield break;
    }

    protected override IEnumerable<IConvertProcessor> GetConverters()
    {
        // GetConverterSettings is called again for each yielded step. The order matters because
        // trimming comes after conversion.
        yield return new EBookConvertStep(GetConverterSettings());
        yield return new DocumentPageTrimmer(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipeline3.EnumerateSteps(GetConverterSettings());
    }
}
