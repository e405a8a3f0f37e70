/*
 * Converts between LCIDs and culture names, trying a small special-case table first and falling
 * back to IdentifierLookup.
 */
#nullable disable
internal static class CultureIdConverter
{
  internal static string ToCultureName(int lcid)
  {
    string str = CultureIdConverter.GetSpecialName(lcid);
    return StringHelper.IsValid(str) ? str : IdentifierLookup.GetPrimaryName(lcid);
  }

  internal static int ToLcid(string name)
  {
    int num = CultureIdConverter.GetSpecialLcid(name);
    // InvariantCulture serves as the no-match value, so only FrenchWestIndies returns here; the
    // Spanish traditional-sort name has no reverse special case.
    if (num != (int) LanguageId.InvariantCulture)
      return num;
    int ci = IdentifierLookup.GetPrimaryCode(name);
    // When the primary lookup also gives the no-match value, the name is retried uppercased
    // against the secondary table.
    if (ci == (int) LanguageId.InvariantCulture)
      ci = IdentifierLookup.GetSecondaryCode(name.ToUpperInvariant());
    return ci;
  }

  private static string GetSpecialName(int lcid)
  {
    switch ((LanguageId) lcid)
    {
      case LanguageId.SpanishSpainTraditionalSort:
        return StringTable2.Lookup(-2076908413);
      case LanguageId.FrenchWestIndies:
        return StringTable2.Lookup(-2076258569);
      default:
        return string.Empty;
    }
  }

  private static int GetSpecialLcid(string name)
  {
    return !(name.ToLowerInvariant() == StringTable2.Lookup(-2076258569)) ? (int) LanguageId.InvariantCulture : (int) LanguageId.FrenchWestIndies;
  }
}
