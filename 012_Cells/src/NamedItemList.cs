/*
 * Keeps NamedEntry items in order for an owning TemplateNode. AddItem builds each entry from this
 * list, a name and a value and returns its position without checking for duplicates. FindByName
 * returns the first entry whose name is equal, or null.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class NamedItemList : CollectionBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    internal readonly TemplateNode Owner;

    internal NamedItemList(TemplateNode owner) => this.Owner = owner;

    [IndexerName("Item")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NamedEntry this[int index] => (NamedEntry) this.InnerList[index];

    public NamedEntry FindByName(string name)
    {
      foreach (NamedEntry entry in (CollectionBase) this)
      {
        if (entry.GetName() == name)
          return entry;
      }
      return (NamedEntry) null;
    }

    internal int AddItem(string name, string value)
    {
      this.InnerList.Add((object) new NamedEntry(this, name, value));
      return this.InnerList.Count - 1;
    }
}
