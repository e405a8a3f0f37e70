/*
 * Keeps a set of distinct strings in a StringKeyedDictionary keyed by the strings themselves. Null
 * is replaced by a placeholder key, so null can be a member once.
 */
using System;
using System.Collections.Generic;

using System.Diagnostics;

internal sealed class StringSet : NameSource<string>, IEnumerable<string>, System.Collections.IEnumerable
{
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
private readonly StringKeyedDictionary<string> items;


/// <summary>
/// Every lookup, insert and removal goes through here, so the dictionary is never handed a null
/// key.
/// </summary>
static string ToKey(object d)
{
return (d == null) ? StringTable.Get(1247036305) : (string)d;
}

public StringSet()
{
items = new StringKeyedDictionary<string>(false);
}

public StringSet(int d)
{
items = new StringKeyedDictionary<string>(d, false);
}

/// <summary>
/// Add drops duplicates in the array, so Count can end below d.Length, which only presizes the
/// dictionary.
/// </summary>
public StringSet(params string[] d)
{
items = new StringKeyedDictionary<string>(d.Length, false);

foreach (string y in d)
{
Add(y);
}
}

public bool Add(string d)
{
string e = ToKey(d);

if (items.ContainsKey(e))
{
return false;
}

// Stores the original argument rather than the key, so an added null comes back as null during
// enumeration.
items.Add(e, d);
return true;
}

public void Clear()
{
items.Clear();
}

public bool Contains(string d)
{
return items.ContainsKey(ToKey(d));
}

public bool Remove(string d)
{
return items.Remove(ToKey(d));
}

public IEnumerator<string> GetEnumerator()
{
return items.Values().GetEnumerator();
}

System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
{
return GetEnumerator();
}

public int Count()
{
return items.Count();
}
}
