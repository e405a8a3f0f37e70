/*
 * Orders strings regardless of letter case by comparing upper-cased copies with string.Compare.
 */
using System.Collections.Generic;

internal sealed class CaseInsensitiveComparer2 : IComparer<string>
{
    public int Compare(string x, string y)
    {
        return string.Compare(x.ToUpper(), y.ToUpper());
    }
}
