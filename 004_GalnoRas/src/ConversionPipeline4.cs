/*
 * Configures one conversion pipeline. A static table builds conversion pairs from the allowed
 * source types and the allowed image targets, and three overrides yield the processors for each
 * stage.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;
internal sealed class ConversionPipeline4 : ConversionPipeline3 {
    /// <summary>
    /// Sources are the word-processing types minus WordProcessingFileType.ExcludedSourceTypes, plus
    /// the Log and Sql database types. Targets are the image types minus
    /// ImageFileType.ExcludedTargetTypes.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(Enumerable.Concat<FileType>(FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedSourceTypes), new FileType[]{DatabaseFileType.Log, DatabaseFileType.Sql}), FileType.CreateExcludingEnumerable<ImageFileType>(ImageFileType.ExcludedTargetTypes));
    /// <summary>
    /// Each enumeration builds fresh processor instances in this order, and calls
    /// GetConverterSettings again for every step that takes settings.
    /// </summary>
    protected override IEnumerable<IConvertProcessor> GetTargets() {
        yield return new TiffResolutionConverter();
        yield return new WordLoadPreparer();
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new CommentStripper();
        yield return new WatermarkApplier();
    }
    protected override IEnumerable<IConvertProcessor> GetSecondarySteps() {
        yield return new ImageConversionHandler(GetConverterSettings());
        yield return new ImageConversionStep(GetConverterSettings());
    }
    protected override IEnumerable<IConvertProcessor> GetItems() {
        yield return new InputStep();
        yield return new ConversionHandlerRouter();
        yield return new PageRotationConverter();
        yield return new TrialPageRangeConverter(GetConverterSettings());
        yield return new FinalizeStep();
    }
}
