/*
 * Orders strings ignoring letter case, comparing them character by character; when one string is a
 * prefix of the other, length decides. Null sorts before any non-null string.
 */
using System.Collections.Generic;

internal sealed class CaseFoldingComparer : IComparer<string>
{
  public static readonly IComparer<string> Instance = new CaseFoldingComparer();

  public int Compare(string x, string y)
  {
    if (x == y)
      return 0;
    if (x == null)
      return -1;
    if (y == null)
      return 1;
    int length1 = x.Length;
    int length2 = y.Length;
    for (int index = 0; index < length1 && index < length2; ++index)
    {
      int ch1 = x[index];
      int ch2 = y[index];
      // Both characters are ASCII only when their OR is at most 127. Lowercase letters are then
      // turned to uppercase with XOR 0x20: 'a' (97) becomes 'A' (65), so 'a' against 'B' returns
      // 65 - 66 = -1.
      if ((ch1 | ch2) <= 127)
      {
        if (ch1 >= 'a' && ch1 <= 'z')
          ch1 ^= 0x20;
        if (ch2 >= 'a' && ch2 <= 'z')
          ch2 ^= 0x20;
        if (ch1 != ch2)
          return ch1 - ch2;
      }
      else if (ch1 != ch2)
      {
        // Non-ASCII characters that differ are folded to upper invariant case, then to lower, and
        // only a difference that remains decides the order.
        ch1 = CharHelpers.ToUpperInvariantChar((char) ch1);
        ch2 = CharHelpers.ToUpperInvariantChar((char) ch2);
        if (ch1 != ch2)
        {
          ch1 = CharHelpers.ToLowerInvariantChar((char) ch1);
          ch2 = CharHelpers.ToLowerInvariantChar((char) ch2);
          if (ch1 != ch2)
            return ch1 - ch2;
        }
      }
    }
    // All shared positions matched, so the shorter string sorts first: "ab" against "ABC" returns
    // 2 - 3 = -1.
    return length1 - length2;
  }
}
