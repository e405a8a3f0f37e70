/*
 * Converts FillType values to and from layer name strings and integer codes for the Color,
 * Gradient and Pattern cases.
 */
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;

[InternalMarker]
internal static class FillTypeConverter
{
  [InternalMarker]
  public static string FillTypeToString(FillType fillType)
  {
    switch (fillType)
    {
      case FillType.Color:
        return "solidColorLayer";
      case FillType.Gradient:
        return "gradientLayer";
      case FillType.Pattern:
        return "patternLayer";
      default:
        // Values outside the three cases throw rather than map to a name.
        throw new PsdImageArgumentException("Unknown Fill Type: " + fillType.ToString());
    }
  }

  /// <summary>
  /// Case-sensitive exact match; any other string, including null, yields null instead of throwing.
  /// </summary>
  public static FillType? ParseFillType(string name)
  {
    if (name == "solidColorLayer")
      return FillType.Color;
    if (name == "gradientLayer")
      return FillType.Gradient;
    if (name == "patternLayer")
      return FillType.Pattern;
    return null;
  }

  internal static FillType FillTypeFromCode(int code)
  {
    switch (code)
    {
      case 1197753964:
        return FillType.Gradient;
      case 1349797484:
        return FillType.Pattern;
      case 1399800687:
        return FillType.Color;
      default:
        // Unlike the string parser, an unknown code throws.
        throw new PsdImageArgumentException("signature");
    }
  }

  [InternalMarker]
  internal static int FillTypeToCode(FillType fillType)
  {
    switch (fillType)
    {
      case FillType.Color:
        return 1399800687;
      case FillType.Gradient:
        return 1197753964;
      case FillType.Pattern:
        return 1349797484;
      default:
        // Unknown values give 0, which FillTypeFromCode does not accept, so this direction does
        // not round-trip them.
        return 0;
    }
  }
}
