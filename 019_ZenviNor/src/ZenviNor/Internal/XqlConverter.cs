/*
 * Converts between two xql members and resource strings. Encode maps each member to its string,
 * and TryParse lower-cases the text and compares it with the same two strings. Unknown input
 * throws ArgumentException in both methods, and TryParse uses a different message string from
 * Encode.
 */
using System;

namespace ZenviNor.Internal
{
  internal sealed class XqlConverter : EnumConverterBase<xql>
  {
    public override string Encode(xql value)
    {
      switch (value)
      {
        case xql.Face3:
          return ResourceStrings2.GetString(-923517930);
        case xql.Face4Invisible:
          return ResourceStrings2.GetString(-923517469);
        default:
          throw new ArgumentException(ResourceStrings2.GetString(-923334613));
      }
    }

    public override bool TryParse(string text, out xql value)
    {
      string key = text.ToLower();
      if (key == ResourceStrings2.GetString(-923517930))
      {
        value = xql.Face3;
        return true;
      }
      if (key == ResourceStrings2.GetString(-923517469))
      {
        value = xql.Face4Invisible;
        return true;
      }
      throw new ArgumentException(ResourceStrings2.GetString(-923431729));
    }
  }
}
