/*
 * Image options built either from a dictionary, which the base class handles, or from
 * property-list text. Text is parsed into options and also kept for serialization.
 */
using System.Collections.Generic;

[Label]
internal sealed class OptionsWrapper : ImageOptionsBase2
{
  private bool isRawText;
  private string rawText;

  public OptionsWrapper(Dictionary<string, object> options):base(options)
  {
    isRawText = false;
  }

  public OptionsWrapper(string text)
  {
    isRawText = true;
    rawText = text;
    PropertyListReader reader =
      new PropertyListReader(new ByteStreamReader(EncodingHelper.GetEncodingByName(StringTable.GetString(1522714902)).GetBytes(rawText)));
    // The parsed root value must be a dictionary; otherwise the cast throws.
    foreach (KeyValuePair<string, object> keyValuePair in
      (Dictionary<string, object>) reader.ReadValue())
      SetOption(keyValuePair.Key, keyValuePair.Value);
  }

  public override byte[] SerializeBytes(int version)
  {
    // An instance built from text serializes the stored text for every version, not the current
    // option values.
    if (isRawText)
      return EncodingHelper.GetEncodingByName(StringTable.GetString(1522714902)).GetBytes(rawText);
    return base.SerializeBytes(version);
  }
}
