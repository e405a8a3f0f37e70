/*
 * Holds one readonly list of EntryHeader items, created empty.
 */
using System.Collections.Generic;

internal sealed class ItemContainer
{
    internal readonly List<EntryHeader> FontParts = new List<EntryHeader>();
}
