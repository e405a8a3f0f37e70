/*
 * Gives a named collection of EntryRecord items that adds nothing to the base Collection
 * behaviour.
 */
using System.Collections.ObjectModel;

internal sealed class ItemCollection5 : Collection<EntryRecord>
{
}
