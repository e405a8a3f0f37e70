/*
 * Groups three collections that start empty: a list of entries, a map from integer ids to
 * descriptors and a map to raw byte arrays. The getters return the live collections, so callers
 * fill them directly.
 */
using System.Collections.Generic;

internal sealed class ResourceCollection
{
    private readonly List<BoxRecord> groupIcons = new List<BoxRecord>();

    private readonly Dictionary<int, Descriptor> icons = new Dictionary<int, Descriptor>();

    private readonly Dictionary<int, byte[]> others = new Dictionary<int, byte[]>();

    internal ResourceCollection()
    {
    }

    internal ZUc GetRootEntry()
    {
        // Returns the first entry only if it is a ZUc, and null otherwise or when the list is
        // empty.
        if (groupIcons != null && groupIcons.Count > 0)
        {
            return groupIcons[0] as ZUc;
        }

        return null;
    }

    internal List<BoxRecord> GetEntries()
    {
        return groupIcons;
    }

    internal Dictionary<int, Descriptor> GetObjects()
    {
        return icons;
    }

    internal Dictionary<int, byte[]> GetBlobs()
    {
        return others;
    }
}
