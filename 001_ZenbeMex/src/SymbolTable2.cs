/*
 * Assigns each distinct non-empty string a palette color in order of first appearance and returns
 * that same color on later calls.
 */
using System;
using System.Collections.Generic;

internal sealed class SymbolTable2
{
  private readonly Dictionary<string, ColorValue> table;

  internal SymbolTable2()
  {
    this.table = new Dictionary<string, ColorValue>();
  }

  internal ColorValue Intern(string d)
  {
    // Null or empty strings get RevisionColors.ccua and are not stored.
    if (string.IsNullOrEmpty(d))
    {
      return RevisionColors.ccua;
    }
    ColorValue n;
    if (!GetTable().TryGetValue(d, out n))
    {
      // The index is the count before insertion, so the first new key gets GetPaletteColor(0), the
      // second gets 1, and so on; keys compare case-sensitively.
      n = RevisionColors.GetPaletteColor(GetTable().Count);
      GetTable()[d] = n;
    }
    return n;
  }

  private Dictionary<string, ColorValue> GetTable()
  {
    return this.table;
  }
}
