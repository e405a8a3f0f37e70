/*
 * Converts between eight RequestInfo members and resource strings. Encode maps each member to its
 * string and throws ArgumentException for any other value. TryParse lower-cases the input and
 * tests the same strings in the same order. A value round-trips only if Encode knows it and its
 * string is lower-case.
 */
using System;

namespace ZenviNor.Internal
{
  internal sealed class GilConverter : EnumConverterBase<RequestInfo>
  {
    public override string Encode(RequestInfo value)
    {
      switch (value)
      {
        case RequestInfo.TopCenter:
          return ResourceStrings2.GetString(-923524967);
        case RequestInfo.TopLeft:
          return ResourceStrings2.GetString(-923525014);
        case RequestInfo.TopRight:
          return ResourceStrings2.GetString(-923524996);
        case RequestInfo.BottomCenter:
          return ResourceStrings2.GetString(-923525056);
        case RequestInfo.BottomLeft:
          return ResourceStrings2.GetString(-923525037);
        case RequestInfo.BottomRight:
          return ResourceStrings2.GetString(-923525081);
        case RequestInfo.MiddleLeft:
          return ResourceStrings2.GetString(-923525079);
        case RequestInfo.MiddleRight:
          return ResourceStrings2.GetString(-923525062);
        default:
          throw new ArgumentException(ResourceStrings2.GetString(-923334613));
      }
    }

    /// <summary>
    /// Unmatched text yields false, with value set to the enum default, so callers must check the
    /// result before using value.
    /// </summary>
    public override bool TryParse(string text, out RequestInfo value)
    {
      // ToLower follows the current culture, and null text throws before any comparison.
      string key = text.ToLower();
      if (key == ResourceStrings2.GetString(-923524967))
      {
        value = RequestInfo.TopCenter;
        return true;
      }
      if (key == ResourceStrings2.GetString(-923525014))
      {
        value = RequestInfo.TopLeft;
        return true;
      }
      if (key == ResourceStrings2.GetString(-923524996))
      {
        value = RequestInfo.TopRight;
        return true;
      }
      if (key == ResourceStrings2.GetString(-923525056))
      {
        value = RequestInfo.BottomCenter;
        return true;
      }
      if (key == ResourceStrings2.GetString(-923525037))
      {
        value = RequestInfo.BottomLeft;
        return true;
      }
      if (key == ResourceStrings2.GetString(-923525081))
      {
        value = RequestInfo.BottomRight;
        return true;
      }
      if (key == ResourceStrings2.GetString(-923525079))
      {
        value = RequestInfo.MiddleLeft;
        return true;
      }
      if (key == ResourceStrings2.GetString(-923525062))
      {
        value = RequestInfo.MiddleRight;
        return true;
      }
      // No known key matched the text.
      value = default(RequestInfo);
      return false;
    }
  }
}
