/*
 * Pairs the PST, OST, NSF and OLM source types with the presentation types left after removing
 * PresentationFileType.ExcludedTargetTypes.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class EmailConversionSet : ConversionPipeline3
{
  public static readonly IEnumerable<ConversionPair> Conversions =
      ConversionPair.CreatePrimaryPairs(new FileType[] { EmailFileType.Pst, EmailFileType.Ost, DatabaseFileType.Nsf, EmailFileType.Olm },
      FileType.CreateExcludingEnumerable<PresentationFileType>(PresentationFileType.ExcludedTargetTypes));

  /// <summary>
  /// Each of the three overrides yields an empty sequence, so this set adds no processors of its
  /// own.
  /// </summary>
  protected override IEnumerable<IConvertProcessor> GetTargets()
  {
    yield break;
  }

  protected override IEnumerable<IConvertProcessor> GetFinalSteps()
  {
    yield break;
  }

  protected override IEnumerable<IConvertProcessor> GetItems()
  {
    yield break;
  }
}
