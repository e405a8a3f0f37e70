/*
 * Returns text that starts with a capital with its leading run of capitals lowercased; any other
 * text is returned unchanged.
 */
#nullable disable

internal sealed class Decapitalizer : DayNameTranslator
{
  public Decapitalizer()
  {
  }

  public override string TranslateDayName(string text)
  {
    if (string.IsNullOrEmpty(text) || !char.IsUpper(text[0]))
      return text;
    char[] chArray = text.ToCharArray();
    Decapitalizer.LowercaseLeadingCapitals((SpanView<char>) chArray);
    return new string(chArray);
  }

  /// <summary>
  /// Example: "HTMLParser" lowers H, T, M and L, then stops at P because the a after it is
  /// lowercase, giving "htmlParser". "Monday" stops at index 1, giving "monday". A capital followed
  /// by a space is lowered, so "AB c" becomes "ab c".
  /// </summary>
  private static void LowercaseLeadingCapitals(SpanView<char> chars)
  {
    int index = 0;
    while (index < chars.Length())
    {
      if (index == 1 && !char.IsUpper(chars[index]))
        break;
      bool hasNext = index + 1 < chars.Length();
      if (index > 0 && hasNext && !char.IsUpper(chars[index + 1]))
      {
        if (chars[index + 1] != ' ')
          break;
        chars[index] = char.ToLowerInvariant(chars[index]);
        break;
      }
      chars[index] = char.ToLowerInvariant(chars[index]);
      ++index;
    }
  }
}
