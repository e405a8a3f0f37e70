/*
 * Converts TargetPosition values to and from their string-table names. ToString maps each of the
 * four members to its entry and throws ArgumentException for anything else. TryParse lower-cases
 * the input, compares it with the same four entries in turn, and throws ArgumentException when
 * none match, so it never returns false.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class TargetPositionConverter : EnumConverterBase<TargetPosition>
{
  public TargetPositionConverter()
  {
  }

  public override string ToString(TargetPosition a)
  {
    switch (a)
    {
      case TargetPosition.Above:
        return StringTable.GetString(1522926095);
      case TargetPosition.Behind:
        return StringTable.GetString(1522938317);
      case TargetPosition.Front:
        return StringTable.GetString(1522938288);
      case TargetPosition.Back:
        return StringTable.GetString(1522938276);
      default:
        throw new ArgumentException(StringTable.GetString(1522930929));
    }
  }

  public override bool TryParse(string a, out TargetPosition b)
  {
    // ToLower uses the current culture, and null input throws NullReferenceException.
    string lower = a.ToLower();
    if (lower == StringTable.GetString(1522926095))
    {
      b = TargetPosition.Above;
      return true;
    }
    if (lower == StringTable.GetString(1522938317))
    {
      b = TargetPosition.Behind;
      return true;
    }
    if (lower == StringTable.GetString(1522938288))
    {
      b = TargetPosition.Front;
      return true;
    }
    if (lower == StringTable.GetString(1522938276))
    {
      b = TargetPosition.Back;
      return true;
    }
    throw new ArgumentException(StringTable.GetString(1522928160));
  }
}
