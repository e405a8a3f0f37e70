/*
 * Maps ToggleState3 Off and On to two fixed strings and back. Encode throws ArgumentException for
 * any other value. TryParse lowercases the input with the current culture and never returns false:
 * unknown text throws ArgumentException, and null throws NullReferenceException.
 */
using System;

internal sealed class ToggleStateConverter : EnumConverterBase<ToggleState3>
{
  public override string Encode(ToggleState3 value)
  {
    if (value == ToggleState3.Off)
      return ResourceStrings2.GetString(-923434261);
    return value == ToggleState3.On ? ResourceStrings2.GetString(-923520965) : throw new ArgumentException(ResourceStrings2.GetString(-923334613));
  }

  public override bool TryParse(string value, out ToggleState3 result)
  {
    string lower = value.ToLower();
    if (lower == ResourceStrings2.GetString(-923434261))
    {
      result = ToggleState3.Off;
      return true;
    }
    if (lower == ResourceStrings2.GetString(-923520965))
    {
      result = ToggleState3.On;
      return true;
    }
    throw new ArgumentException(ResourceStrings2.GetString(-923334613));
  }
}
