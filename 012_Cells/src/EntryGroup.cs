/*
 * Names and describes a group, holding untyped ArrayLists for Items and Children that stay null
 * until assigned.
 */
using System.Collections;

internal sealed class EntryGroup
{
    internal EntryGroup()
    {
    }

    internal string Name;
    internal string Title;
    internal string Category;
    internal string Description;
    internal ArrayList Items;
    internal ArrayList Children;
}
