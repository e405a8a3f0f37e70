/*
 * Chooses an adapter for a list of ColorEntry values: a real ColorEntry array gets the
 * array-backed type, and any other list gets the general list adapter.
 */
using System.Collections.Generic;

internal static class ListAdapterFactory
{
    public static IRangeCopier CreateAdapter(IList<ColorEntry> entries)
    {
        if (entries is ColorEntry[])
            return new ColorTable((ColorEntry[]) entries);
        return new ItemListAdapter(entries);
    }

    public static ILongValueSetter CreateIndexedAdapter(IList<ColorEntry> entries)
    {
        if (entries is ColorEntry[])
            return new ValueSampleSet((ColorEntry[]) entries);
        return new LongListAdapter(entries);
    }
}
