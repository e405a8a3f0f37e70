/*
 * Maps the two UnitKind2 values to and from fixed resource strings; Encode and TryParse compare
 * against the same two strings.
 */
using System;

internal sealed class UnitStringConverter : EnumConverterBase<UnitKind2>
{
  public override string Encode(UnitKind2 value)
  {
    if (value == UnitKind2.UnicastWithRetreat)
      return ResourceStrings2.GetString(-923520181);
    if (value == UnitKind2.BroadcastWithRefund)
      return ResourceStrings2.GetString(-923524335);
    // Any other UnitKind2 value throws.
    throw new ArgumentException(ResourceStrings2.GetString(-923334613));
  }

  public override bool TryParse(string text, out UnitKind2 value)
  {
    // Input is lowercased with ToLower before it is compared.
    string lower = text.ToLower();
    if (lower == ResourceStrings2.GetString(-923520181))
    {
      value = UnitKind2.UnicastWithRetreat;
      return true;
    }
    if (lower == ResourceStrings2.GetString(-923524335))
    {
      value = UnitKind2.BroadcastWithRefund;
      return true;
    }
    // Unmatched text throws ArgumentException rather than returning false.
    throw new ArgumentException(ResourceStrings2.GetString(-923431729));
  }
}
