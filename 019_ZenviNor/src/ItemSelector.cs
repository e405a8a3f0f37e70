/*
 * Filters the palette's entries to those whose type key matches one resource string and returns
 * their resolvers as indexes, keeping only those whose found key appears in the caller's list.
 */
using System.Collections.Generic;

internal sealed class ItemSelector : ObjectDescriptor
{
    public ItemSelector(ResourceContext context, string name) : base(context, name)
    {
        InitializeFormatter(ResourceStrings2.GetString(-923363822));
    }

    public List<ResourceIndex> FindMatchingItems(string[] keys)
    {
        List<ResourceContext> entries = GetPalette().GetEntries();
        List<ResourceContext> candidates = entries.FindAll(item => item.GetTypeKey() == ResourceStrings2.GetString(-923363781));
        List<ResourceIndex> result = new List<ResourceIndex>(candidates.Count);
        foreach (ResourceContext candidate in candidates)
        {
            ResourceIndex index = (ResourceIndex)candidate.GetResolver();
            // A null or empty key array means no filtering, so every candidate of the matching
            // type is returned. Duplicate keys change nothing, because the search stops at the
            // first match.
            if (keys != null && keys.Length != 0)
            {
                bool found = false;
                foreach (string key in keys)
                {
                    if (key == index.GetFoundKey())
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    continue;
                }
            }
            result.Add(index);
        }
        return result;
    }
}
