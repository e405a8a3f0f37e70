/*
 * A named block that keeps records keyed by handle string. The indexer returns null for an unknown
 * handle instead of throwing, while GetEntries exposes the live dictionary, so changes made
 * through it show up in the indexer.
 */
using System.Collections.Generic;

#nullable disable

internal sealed class NamedEntryTable2 : NamedBlock
{
  private RecordWithEntries selected;
  private Dictionary<string, RecordWithEntries> entries;

  internal NamedEntryTable2(long dummyPtr, string title)
    : base(dummyPtr, title)
  {
    this.entries = new Dictionary<string, RecordWithEntries>();
  }

  public RecordWithEntries GetSelected()
  {
    return this.selected;
  }

  public RecordWithEntries this[string handle]
  {
    get
    {
      if (this.entries.ContainsKey(handle))
        return this.entries[handle];
      return null;
    }
  }

  public Dictionary<string, RecordWithEntries> GetEntries()
  {
    return this.entries;
  }
}
