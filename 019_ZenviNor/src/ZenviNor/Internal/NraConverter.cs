/*
 * Converts between the four nra members and resource strings. Encode maps each member to a string,
 * and TryParse lower-cases the input and compares it with the same strings in the same order.
 * Input outside those four cases raises ArgumentException in both methods.
 */
using System;

namespace ZenviNor.Internal
{
  internal sealed class NraConverter : EnumConverterBase<nra>
  {
    public override string Encode(nra value)
    {
      switch (value)
      {
        case nra.Full:
          return ResourceStrings2.GetString(-923524653);
        case nra.Scaled:
          return ResourceStrings2.GetString(-923437499);
        case nra.Proceed:
          return ResourceStrings2.GetString(-923367600);
        case nra.DoNotShow:
          return ResourceStrings2.GetString(-923455288);
        default:
          throw new ArgumentException(ResourceStrings2.GetString(-923334613));
      }
    }

    public override bool TryParse(string text, out nra value)
    {
      // Matching ignores case only if the stored strings are lower-case; ToLower follows the
      // current culture.
      string key = text.ToLower();
      if (key == ResourceStrings2.GetString(-923524653))
      {
        value = nra.Full;
        return true;
      }
      if (key == ResourceStrings2.GetString(-923437499))
      {
        value = nra.Scaled;
        return true;
      }
      if (key == ResourceStrings2.GetString(-923367600))
      {
        value = nra.Proceed;
        return true;
      }
      if (key == ResourceStrings2.GetString(-923455288))
      {
        value = nra.DoNotShow;
        return true;
      }
      throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
  }
}
