/*
 * A named Collection of RecordState items with no added behaviour.
 */
using System.Collections.ObjectModel;

internal sealed class EntryCollection2 : Collection<RecordState>
{
    public EntryCollection2()
    {
    }
}
