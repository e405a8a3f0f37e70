/*
 * Declares XML and JSON sources converting to the e-book types outside
 * EBookFileType.ExcludedTargetTypes. It supplies three target processors, one e-book final step
 * and the step sequence from ConverterPipeline3.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class WebTargetSet : ConversionPipeline3
{
  public static readonly IEnumerable<ConversionPair> Conversions =
      ConversionPair.CreatePrimaryPairs(new FileType[] { WebFileType.Xml, WebFileType.Json },
      FileType.CreateExcludingEnumerable<EBookFileType>(EBookFileType.ExcludedTargetTypes));

  protected override IEnumerable<IConvertProcessor> GetTargets()
  {
    // Yielded lazily in this order, each built from its own GetConverterSettings call.
    yield return new QuavaLioptionsResolver(GetConverterSettings());
    yield return new DocumentPageTrimmer(GetConverterSettings());
    yield return new ConverterAdapter(GetConverterSettings());
  }

  protected override IEnumerable<IConvertProcessor> GetFinalSteps()
  {
    yield return new EBookConvertStep(GetConverterSettings());
  }

  protected override IEnumerable<IConvertProcessor> GetItems()
  {
    return ConverterPipeline3.EnumerateSteps(GetConverterSettings());
  }
}
