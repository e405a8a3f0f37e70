/*
 * Declares the source file types this conversion pipeline accepts and the web formats it produces,
 * and supplies its three processor lists. Word-processing types minus an excluded set, plus log
 * and SQL database types, are paired with four HTML-family targets.
 */
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.FileTypes;

#nullable disable

internal sealed class ConversionTypeCatalog : ConversionPipeline3
{
  public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreatePrimaryPairs(
    FileType.CreateExcludingEnumerable<WordProcessingFileType>(WordProcessingFileType.ExcludedSourceTypes).Concat<FileType>(new FileType[2]
    {
      DatabaseFileType.Log,
      DatabaseFileType.Sql
    }),
    new FileType[4]
    {
      WebFileType.Htm,
      WebFileType.Html,
      WebFileType.Mhtml,
      WebFileType.Mht
    });

  protected override IEnumerable<IConvertProcessor> GetTargets()
  {
    yield return new WordLoadPreparer();
  }

  protected override IEnumerable<IConvertProcessor> __ne7d2620a3cade0dce58de518()
  {
    // These are yielded in this order, and three of the four receive the settings returned by a
    // separate GetConverterSettings call.
    yield return new DocumentPageTrimmer(this.GetConverterSettings());
    yield return new CommentStripper();
    yield return new WebConvertRouter(this.GetConverterSettings());
    yield return new ConverterSettingsHolder(this.GetConverterSettings());
  }

  protected override IEnumerable<IConvertProcessor> GetItems()
  {
    return ConverterSteps.GetConverterSteps(this.GetConverterSettings());
  }
}
