/*
 * Declares the presentation-to-page-description-language conversions and the processing steps used
 * for them. Conversions pairs every presentation file type with each page description language
 * type, except the excluded targets and Svg, Ps and Pcl. The pipeline yields three main steps in
 * order, one secondary step, and its items from ItemSequence.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

internal sealed class PresentationConversionProvider : ConversionPipeline3
{
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        FileType.GetAll<PresentationFileType>(),
        FileType.CreateExcludingEnumerable<PageDescriptionLanguageFileType>(
            PageDescriptionLanguageFileType.ExcludedTargetTypes
                .Concat(new[] { PageDescriptionLanguageFileType.Svg, PageDescriptionLanguageFileType.Ps, PageDescriptionLanguageFileType.Pcl })
                .ToArray()));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new MetadataCleaner();
        yield return new DocumentPageTrimmer(this.GetConverterSettings());
        yield return new CommentStripper();
    }

    protected override IEnumerable<IConvertProcessor> GetSecondaryTargets()
    {
        yield return new PdlConversionStep(this.GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ItemSequence.ProduceItems();
    }
}
