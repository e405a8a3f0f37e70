/*
 * Declares which conversions this pipeline serves and supplies its target, main and
 * post-processing steps. The main steps and the page trimmer are both built from the same
 * converter settings.
 */
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.Linq;

#nullable enable
internal sealed class ConversionRegistry3 : ConversionPipeline3
{
  /// <summary>
  /// Sources are the word-processing types outside ExcludedSourceTypes plus the database Log and
  /// Sql types. Targets are the word-processing types outside ExcludedTargetTypes.
  /// </summary>
  public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedSourceTypes).Concat<FileType>(new FileType[2]
  {
    DatabaseFileType.Log,
    DatabaseFileType.Sql
  }), FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedTargetTypes));

  protected override IEnumerable<IConvertProcessor> GetTargets()
  {
    yield return new WordLoadPreparer();
  }

  protected override IEnumerable<IConvertProcessor> GetPostProcessors()
  {
    yield return new DocumentPageTrimmer(this.GetConverterSettings());
    yield return new CommentStripper();
  }

  protected override IEnumerable<IConvertProcessor> GetItems() => ConverterPipeline2.CreatePipeline(this.GetConverterSettings());
}
