/*
 * Maps each DrawMode to a resource string name and back. Encode and TryParse use the same six
 * resource ids, so a name from Encode parses back to its mode when it holds no uppercase letters.
 */
using System;

internal sealed class ModeNameConverter : EnumConverterBase<DrawMode>
{
  public override string Encode(DrawMode mode)
  {
    switch (mode)
    {
      case DrawMode.Normal:
      {
        return ResourceStrings2.GetString(-923520268);
      }
      case DrawMode.Reverse:
      {
        return ResourceStrings2.GetString(-923520314);
      }
      case DrawMode.Xor:
      {
        return ResourceStrings2.GetString(-923520309);
      }
      case DrawMode.Merge:
      {
        return ResourceStrings2.GetString(-923520304);
      }
      case DrawMode.Mask:
      {
        return ResourceStrings2.GetString(-923520338);
      }
      case DrawMode.NoOperation:
      {
        return ResourceStrings2.GetString(-923520326);
      }
      default:
      {
        // Any value outside the six handled modes throws.
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
      }
    }
  }

  public override bool TryParse(string text, out DrawMode mode)
  {
    // The input is lowercased before comparison, and a null text throws here.
    string value = text.ToLower();
    if (value == ResourceStrings2.GetString(-923520268))
    {
      mode = DrawMode.Normal;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923520314))
    {
      mode = DrawMode.Reverse;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923520309))
    {
      mode = DrawMode.Xor;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923520304))
    {
      mode = DrawMode.Merge;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923520338))
    {
      mode = DrawMode.Mask;
      return true;
    }
    if (value == ResourceStrings2.GetString(-923520326))
    {
      mode = DrawMode.NoOperation;
      return true;
    }
    // Unmatched text throws ArgumentException instead of returning false, so callers never see a
    // false result.
    throw new ArgumentException(ResourceStrings2.GetString(-923431729));
  }
}
