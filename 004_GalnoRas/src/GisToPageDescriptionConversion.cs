/*
 * Declares conversions from every GIS file type except the excluded source types to the Ps and Pcl
 * page-description types. The pipeline gets two processors, each built from a separate
 * GetConverterSettings call, no targets, and its items from ItemSequence.
 */
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;

#nullable disable
internal sealed class GisToPageDescriptionConversion : ConversionPipeline3
{
  public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(FileType.CreateExcludingEnumerable<GisFileType>(GisFileType.ExcludedSourceTypes), (IEnumerable<FileType>) new FileType[2]
  {
    PageDescriptionLanguageFileType.Ps,
    PageDescriptionLanguageFileType.Pcl
  });

  protected override IEnumerable<IConvertProcessor> GetTargets()
  {
    // Yields nothing, so this pipeline supplies an empty target sequence.
    yield break;
  }

  protected override IEnumerable<IConvertProcessor> GetProcessors()
  {
    yield return new ConverterContext(this.GetConverterSettings());
    yield return new ConverterOptionsHolder(this.GetConverterSettings());
  }

  protected override IEnumerable<IConvertProcessor> GetItems() => ItemSequence.ProduceItems();
}
