/// <summary>
/// Answers name and style lookups against a style sheet that subclasses supply through
/// GetStyleSheet, which is fetched again on each call. Aliases and GetUsedNames share CollectNames,
/// which splits the sheet's keys by whether their entry reports IsInverted. The single-key lookups
/// return null when there is no sheet.
/// </summary>
internal abstract class StyleNameProvider : IStringSetProvider
{
    protected abstract Annotation2 GetStyleSheet();

    protected StyleNameProvider()
    {
    }

    protected virtual System.Collections.Generic.ISet<string> CollectNames(bool inverted)
    {
        Annotation2 styleSheet = GetStyleSheet();
        // A missing sheet gives null rather than an empty set, so callers must handle both.
        if (styleSheet == null)
        {
            return null;
        }

        System.Collections.Generic.HashSet<string> hashSet = new System.Collections.Generic.HashSet<string>();
        System.Collections.Generic.IEnumerator<ItemKey2> enumerator = styleSheet.dtxd().GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                ItemKey2 current = enumerator.Current;
                if (styleSheet.dtxc(current).IsInverted() == inverted)
                {
                    // Keys are stored as their dotted strings, and the set drops duplicates.
                    hashSet.Add(current.DottedValue());
                }
            }

            return hashSet;
        }
        finally
        {
            ((System.IDisposable)enumerator).Dispose();
        }
    }

    public virtual System.Collections.Generic.ISet<string> Aliases()
    {
        return CollectNames(inverted: false);
    }

    public virtual System.Collections.Generic.ISet<string> GetUsedNames()
    {
        return CollectNames(inverted: true);
    }

    public virtual CacheKey FindStyle(ItemKey2 key)
    {
        return GetStyleSheet()?.dtxc(key);
    }

    public virtual Asn1Object FindEntries(ItemKey2 key)
    {
        return GetStyleSheet()?.dtxd(key);
    }

    public virtual Asn1Factory FindEntry(ItemKey2 key)
    {
        return GetStyleSheet()?.dtxe(key);
    }
}
