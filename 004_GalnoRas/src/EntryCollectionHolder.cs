/*
 * Holds a list of StreamContext entries that starts empty; SetEntries replaces the list itself.
 */
using System.Collections.Generic;

internal sealed class EntryCollectionHolder
{
private List<StreamContext> entries;
public EntryCollectionHolder()
{
SetEntries(new List<StreamContext>());
}
public List<StreamContext> GetEntries()
{
return entries;
}
public void SetEntries(List<StreamContext> value)
{
entries = value;
}
}
