/*
 * Converts TextEmphasisPosition values to and from four keyword strings. Both directions use the
 * same string-table keys, and both throw ArgumentException for anything else.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class TextEmphasisPositionConverter : EnumConverterBase<TextEmphasisPosition>
{
  public override string ToString(TextEmphasisPosition a)
  {
    switch (a)
    {
      case TextEmphasisPosition.Over:
        return StringTable.GetString(1522938040);
      case TextEmphasisPosition.Under:
        return StringTable.GetString(1522938029);
      case TextEmphasisPosition.Left:
        return StringTable.GetString(1522928303);
      case TextEmphasisPosition.Right:
        return StringTable.GetString(1522928272);
      default:
        throw new ArgumentException(StringTable.GetString(1522930929));
    }
  }

  public override bool TryParse(string a, out TextEmphasisPosition b)
  {
    // Lower-casing makes matching case-insensitive; a null input fails here.
    string text = a.ToLower();
    if (text == StringTable.GetString(1522938040))
      b = TextEmphasisPosition.Over;
    else if (text == StringTable.GetString(1522938029))
      b = TextEmphasisPosition.Under;
    else if (text == StringTable.GetString(1522928303))
      b = TextEmphasisPosition.Left;
    else if (text == StringTable.GetString(1522928272))
      b = TextEmphasisPosition.Right;
    else
      throw new ArgumentException(StringTable.GetString(1522930929));
    // Never returns false, because unknown text throws above instead.
    return true;
  }
}
