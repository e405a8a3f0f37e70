/*
 * Flattens a tree of named registry entries into PsdLayerLoader objects, depth first and in array
 * order. An entry whose parsed NamedChildren has a child under a decoded key counts as a branch,
 * and each item of that array is turned into a key and resolved in turn. An entry without that
 * child becomes one loader. Any entry whose parsed object is not NamedChildren throws
 * AiParseException naming the entry.
 */
using System.Collections.Generic;

internal static class LeafResolver
{
    /// <summary>
    /// Resolves the entries referenced by the named entry and returns them as an array.
    /// </summary>
    public static PsdLayerLoader[] ResolveLeaves(ResourceRegistry registry, string name, ChannelInfo4[] channels)
    {
        List<PsdLayerLoader> results = new List<PsdLayerLoader>();
        ResolveLeaves(registry, name, results, channels);
        return results.ToArray();
    }

    private static void ResolveLeaves(ResourceRegistry registry, string name, List<PsdLayerLoader> results, ChannelInfo4[] channels)
    {
        PendingEntry entry = registry.Resolve(name);
        NamedChildren children = entry.GetParsedObject() as NamedChildren;
        if (children != null)
        {
            if (!children.ContainsName(StringTable.DecodeString(2109491446)))
            {
                PsdLayerLoader loader = new PsdLayerLoader(entry, registry, channels);
                results.Add(loader);
                return;
            }

            ArrayObject array = children.GetChild(StringTable.DecodeString(2109491446)) as ArrayObject;
            // Each item is cast to IndexPairKey and resolved recursively, so a branch whose array
            // holds branches of its own is walked to its leaves. The recursion depth follows the
            // nesting depth.
            for (int i = 0; i < array.GetItems().Length; i++)
            {
                IndexPairKey key = array.GetItems()[i] as IndexPairKey;
                ResolveLeaves(registry, key.ToKey(), results, channels);
            }
            return;
        }

        throw new AiParseException(StringTable.DecodeString(2109491453) + name);
    }
}
