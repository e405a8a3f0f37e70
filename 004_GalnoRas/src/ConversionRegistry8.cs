/*
 * Registers conversions between presentation file types and supplies the base pipeline's stages: a
 * metadata cleaner as the target, page trimming then comment stripping as preprocessors, and items
 * built from the converter settings.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

/// <summary>
/// Conversion of Presentation files
/// </summary>
sealed class ConversionRegistry8 : ConversionPipeline3
{
    /// <summary>
    /// Built once, with every presentation type as a source and the presentation types outside
    /// ExcludedTargetTypes as targets.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
        FileType.GetAll<PresentationFileType>(),
        FileType.CreateExcludingEnumerable<PresentationFileType>(PresentationFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        yield return new MetadataCleaner();
    }

    protected override IEnumerable<IConvertProcessor> GetPreprocessors()
    {
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new CommentStripper();
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConversionBuilder.Build(GetConverterSettings());
    }
}
