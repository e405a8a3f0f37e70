/*
 * Enumerable string list with head lookup, append, indexed access and count, per-string resolve,
 * normalize and escape transforms, a three-string replace, and a snapshot returned as a CSS rule.
 */
using System.Collections.Generic;

internal interface IStringList : System.Collections.Generic.IEnumerable<string>
{
    string GetHead();
    void AddString(string p0);

    string ResolveString(string p0);

    string NormalizeString(string p0);

    string EscapeString(string p0);

    void ReplaceString(string p0,string p1,string p2);

    int GetCount();

    string this[int p0] { get; }

    ICssRule ToSnapshot();
}
