/*
 * Accepts a document only when its type name is known and it holds a key whose value equals the
 * key string itself, compared ignoring case.
 */
using System;

internal sealed class CaseInsensitiveKeyMatcher : FormatMatcher
{
  public override bool Matches(
    IDrawingDocument document,
    string name)
  {
    if (!FormatMatcher.NameTable2.KnownNames.IsKnownName(document.GetTypeName()))
      return false;
    return document.Contains(ResourceStrings2.GetString(-923517906)) && ResourceStrings2.GetString(-923517906).Equals(document.GetValue(ResourceStrings2.GetString(-923517906)), StringComparison.OrdinalIgnoreCase);
  }
}
