/*
 * Converts between the three vpv members and resource strings. Encode maps each member to a string
 * and throws ArgumentException for anything else. TryParse lower-cases the text, checks the same
 * strings in the same order, and throws ArgumentException when nothing matches, so it never
 * returns false.
 */
using System;

namespace ZenviNor.Internal
{
  internal sealed class VpvConverter : EnumConverterBase<vpv>
  {
    public override string Encode(vpv value)
    {
      switch (value)
      {
        case vpv.Default:
          return ResourceStrings2.GetString(-923353367);
        case vpv.Sponge:
          return ResourceStrings2.GetString(-923326288);
        case vpv.Speckled:
          return ResourceStrings2.GetString(-923353346);
        default:
          throw new ArgumentException(ResourceStrings2.GetString(-923334613));
      }
    }

    public override bool TryParse(string text, out vpv value)
    {
      // ToLower follows the current culture and throws on null text.
      string key = text.ToLower();
      if (key == ResourceStrings2.GetString(-923353367))
      {
        value = vpv.Default;
        return true;
      }
      if (key == ResourceStrings2.GetString(-923326288))
      {
        value = vpv.Sponge;
        return true;
      }
      if (key == ResourceStrings2.GetString(-923353346))
      {
        value = vpv.Speckled;
        return true;
      }
      throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
  }
}
