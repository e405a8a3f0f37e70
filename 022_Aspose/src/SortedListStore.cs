/*
 * Channel-backed image source holding a load flag, a name and two sorted lists, one of them a
 * ComparerSortedList.
 */
using System.Collections;

internal sealed class SortedListStore : ImageSourceBase5
{
    private bool isLoaded;
    private string name;
    private readonly SortedList entries = new SortedList();
    private readonly SortedList sortedEntries = new ComparerSortedList();

    internal SortedListStore(ChannelSource source)
        : base(source)
    {
    }
}
