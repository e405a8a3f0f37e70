/*
 * Maps each of six ImageFormatKind values to a name string and back. Both directions read the
 * names from the same StringDecoder ids, so each pair stays matched. Encode throws
 * ArgumentException for any other value.
 */
#nullable disable
using System;

internal sealed class FormatNameConverter : ValueConverter<ImageFormatKind>
{
  public override string Encode(ImageFormatKind value)
  {
    switch (value)
    {
      case ImageFormatKind.SimpleText:
        return StringDecoder.DecodeString(312700486);
      case ImageFormatKind.Text:
        return StringDecoder.DecodeString(312700507);
      case ImageFormatKind.Varicode:
        return StringDecoder.DecodeString(312700526);
      case ImageFormatKind.DataMatrix:
        return StringDecoder.DecodeString(312700512);
      case ImageFormatKind.MaxiCode:
        return StringDecoder.DecodeString(312700531);
      case ImageFormatKind.Pdf417:
        return StringDecoder.DecodeString(312700417);
      default:
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
  }

  public override bool TryParse(string name, out ImageFormatKind value)
  {
    // The input is lowercased before comparison, so case only stops mattering if the decoded names
    // are lowercase themselves; a null name throws NullReferenceException here.
    string lower = name.ToLower();
    if (lower == StringDecoder.DecodeString(312700486))
    {
      value = ImageFormatKind.SimpleText;
      return true;
    }
    if (lower == StringDecoder.DecodeString(312700507))
    {
      value = ImageFormatKind.Text;
      return true;
    }
    if (lower == StringDecoder.DecodeString(312700526))
    {
      value = ImageFormatKind.Varicode;
      return true;
    }
    if (lower == StringDecoder.DecodeString(312700512))
    {
      value = ImageFormatKind.DataMatrix;
      return true;
    }
    if (lower == StringDecoder.DecodeString(312700531))
    {
      value = ImageFormatKind.MaxiCode;
      return true;
    }
    if (lower == StringDecoder.DecodeString(312700417))
    {
      value = ImageFormatKind.Pdf417;
      return true;
    }
    // No match does not return false but throws ArgumentException, so a caller has to catch the
    // exception instead of testing the result.
    throw new ArgumentException(StringDecoder.DecodeString(312694503));
  }
}
