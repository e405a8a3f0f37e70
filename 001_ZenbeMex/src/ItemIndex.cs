/// <summary>
/// Holds len entries in an insertion-ordered list that is searched linearly, and files them
/// separately into sets keyed by SectionItem. AddOrMerge is the only way entries enter the list: it
/// reuses the single entry bcpz matches and adds the target to it, or appends a new entry. Groups
/// are filled only through AddToGroup, so an entry can be in the list without any group;
/// RemoveFromGroup drops it from the list and from one group only.
/// </summary>
internal sealed class ItemIndex : lve
{
    private readonly System.Collections.Generic.List<len> entries = new System.Collections.Generic.List<len>();

    private readonly System.Collections.Generic.Dictionary<SectionItem, System.Collections.Generic.HashSet<len>> groups = new System.Collections.Generic.Dictionary<SectionItem, System.Collections.Generic.HashSet<len>>();

    /// <summary>
    /// These linear scans return the first matching entry in insertion order, or null when none
    /// matches.
    /// </summary>
    public len FindByKey(ConvertResult key)
    {
        return System.Linq.Enumerable.FirstOrDefault(entries, (len x) => x.bcpx(key));
    }

    public len FindByKeys(System.Collections.Generic.IEnumerable<ConvertResult> keys)
    {
        return System.Linq.Enumerable.FirstOrDefault(entries, (len x) => x.bcpy(keys));
    }

    public len FindByNode(IWriteItem node)
    {
        return System.Linq.Enumerable.FirstOrDefault(entries, (len x) => x.bcpy(node));
    }

    public System.Collections.Generic.IReadOnlyCollection<len> GetAll()
    {
        // Returns the live list rather than a copy, so later additions and removals show through
        // it.
        return entries;
    }

    public System.Collections.Generic.IReadOnlyCollection<len> GetByGroup(SectionItem group)
    {
        if (groups.ContainsKey(group))
        {
            return (System.Collections.Generic.IReadOnlyCollection<len>)groups[group];
        }
        return System.Array.Empty<len>();
    }

    public czh GetMostCommonKind()
    {
        if (entries.Count == 0)
        {
            return czh.bfoy;
        }
        // Counts each kind and takes the largest group; GroupBy keeps first-seen order and
        // OrderByDescending is stable, so on a tie the kind met first wins: kinds A, B, B give B,
        // while A, B give A. A default winner is replaced by bfoy.
        System.Linq.IGrouping<czh, czh> mostCommon = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OrderByDescending(System.Linq.Enumerable.GroupBy(System.Linq.Enumerable.Select(entries, (len x) => x.egur()), (czh x) => x), (System.Linq.IGrouping<czh, czh> x) => System.Linq.Enumerable.Count(x)));
        czh result = (mostCommon != null) ? mostCommon.Key : default(czh);
        if (result == default(czh))
        {
            result = czh.bfoy;
        }
        return result;
    }

    public System.Drawing.RectangleF GetBounds(System.Collections.Generic.IEnumerable<LayoutElement> elements)
    {
        System.Drawing.RectangleF result = System.Drawing.RectangleF.Empty;
        foreach (LayoutElement element in elements)
        {
            foreach (vot item in System.Linq.Enumerable.SelectMany(System.Linq.Enumerable.OfType<IWriteItem>((System.Collections.IEnumerable)element.GetContext().bsgt()), (IWriteItem x) => x.epcy()))
            {
                ByteSpan<ConvertResult> keys = item.epcy();
                for (int i = 0; i < keys.eray(); i++)
                {
                    len entry = FindByKey(keys[i]);
                    if (entry != null)
                    {
                        result = nui.cznc(result, entry.asdo());
                    }
                }
            }
        }
        return result;
    }

    public len AddOrMerge(int id, ConvertResult[] candidates, ConvertResult target, czh kind)
    {
        // candidates needs at least one element; SingleOrDefault throws if more than one entry
        // matches, so at most one entry may match a candidates/target pair. On a match the id and
        // kind arguments go unused.
        candidates[0].egpb(egzq: true);
        len entry = System.Linq.Enumerable.SingleOrDefault(entries, (len t) => t.bcpz(candidates, target));
        if (entry != null)
        {
            entry.cnox(target);
            return entry;
        }
        len newEntry = new len(id, candidates, new ConvertResult[1] { target }, kind);
        entries.Add(newEntry);
        return newEntry;
    }

    public void AddToGroup(SectionItem group, len entry)
    {
        if (groups.ContainsKey(group))
        {
            groups[group].Add(entry);
        }
        else
        {
            // The HashSet keeps an entry once per group, so adding it twice has no further effect.
            groups[group] = new System.Collections.Generic.HashSet<len>(new len[1] { entry });
        }
    }

    public void RemoveFromGroup(len entry, SectionItem group)
    {
        entries.Remove(entry);
        if (groups.ContainsKey(group))
        {
            groups[group].Remove(entry);
        }
    }
}
