/*
 * Keeps an ordered list of workbook entries, each with a running id, an address and a list of
 * names, and serves lookups, creation and cross-workbook copying of them. New entries are always
 * appended, so an index returned by AddEntry or IndexOfSymbol stays valid until something is
 * removed. IdCounter is raised before each SheetTable is built, so ids start at 1 and are not
 * handed out again after a removal. GetOrAddEntry combines address, ownership and name lookups
 * with a cache kept in CopyContext, so a source entry already copied in the same operation is
 * returned from the cache.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class EntryList4 : CollectionBase, IDisposable
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  [Tracked]
  internal Workbook3 Context;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int IdCounter;

  internal EntryList4(Workbook3 a)
  {
    this.Context = a;
    this.IdCounter = 0;
  }

  /// <summary>
  /// Entries are disposed from last to first before the workbook reference is dropped.
  /// </summary>
  public void Dispose()
  {
    for (int index = this.Count - 1; index >= 0; --index)
      this[index].Dispose();
    this.Context = null;
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Threads the parser through every entry that has a transformer, in list order, so each
  /// transformer receives the previous one's result; with no transformers the input comes back
  /// unchanged.
  /// </summary>
  internal FormulaParser Transform(FormulaParser a, ParseMode2 b)
  {
    foreach (EntryBase entry in this)
    {
      if (entry.Transformer != null)
        a = entry.Transformer.Apply(a, b);
    }
    return a;
  }

  internal EntryBase FindByAddress(uint a)
  {
    for (int index = 0; index < this.InnerList.Count; ++index)
    {
      EntryBase entry = (EntryBase) this.InnerList[index];
      if (entry.Address == a)
        return entry;
    }
    return null;
  }

  /// <summary>
  /// With e true, an existing Name entry with the same single name is reused by its index;
  /// otherwise a new entry tied to sheet b is appended even when that name already exists.
  /// </summary>
  internal int RegisterName(string a, Worksheet3 b, bool e)
  {
    string[] names = new string[1]{ a };
    if (e)
    {
      int index = this.IndexOfSymbol(BuiltinKind.Name, names);
      if (index != -1)
        return index;
    }
    ++this.IdCounter;
    return this.AddEntry(new SheetTable(this, BuiltinKind.Name, names, null, false, this.IdCounter, b));
  }

  internal int AddEntry(EntryBase a)
  {
    this.InnerList.Add(a);
    return this.Count - 1;
  }

  internal int AddOrGetSymbol(BuiltinKind a, string[] b, bool e, Linkage g)
  {
    int index = this.IndexOfSymbol(BuiltinKind.Name, b);
    if (index != -1)
      return index;
    ++this.IdCounter;
    return this.AddEntry(new SheetTable(this, a, b, g, e, this.IdCounter, null));
  }

  [IndexerName("Entry")]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public EntryBase this[int a] => (EntryBase) this.InnerList[a];

  /// <summary>
  /// Returns the index of the first entry whose CreateNode kind equals a and whose names, rendered
  /// with the workbook's format settings, equal b element by element with a case-sensitive ordinal
  /// comparison; a null b or no match gives -1.
  /// </summary>
  public int IndexOfSymbol(BuiltinKind a, string[] b)
  {
    if (b == null)
      return -1;
    int position = -1;
    bool matches = false;
    FormatOptions2 options = new FormatOptions2(this.Context.GetFormatSettings(), ParseMode2.Default);
    options.Initialize();
    foreach (EntryBase entry in this)
    {
      ++position;
      matches = true;
      string[] array = entry.GetNamesFor(options);
      // Entries that produce no name list never match and are passed over.
      if (array != null)
      {
        // Entries are compared element by element only when the kind matches and the lengths are
        // equal; otherwise the entry does not match.
        if (entry.CreateNode() == a && array.Length == b.Length)
        {
          for (int index = 0; index < b.Length; ++index)
          {
            if (!b[index].Equals(array[index]))
            {
              matches = false;
              break;
            }
          }
        }
        else
          matches = false;
        if (matches)
          return position;
      }
    }
    return -1;
  }

  internal EntryBase GetOrAddEntry(EntryBase a, Worksheet3 b, CopyContext e)
  {
    // A source that was copied before may already have a counterpart here at the same address, and
    // that counterpart is reused.
    if (a.IsCopied)
    {
      EntryBase entry = this.FindByAddress((uint) a.Address);
      if (entry != null)
        return entry;
    }
    // An entry that already belongs to this workbook needs no copy and is returned as is.
    if ((object) a.Document.Context == (object) this.Context)
      return a;
    // The copy context maps each source StartIndex to the copy made for it, so repeated references
    // within one copy operation share one entry.
    object copied = e.CopiedEntries[a.StartIndex];
    if (copied != null)
      return (EntryBase) copied;
    FormatOptions2 options = new FormatOptions2(a.Document.Context.GetFormatSettings(), ParseMode2.Default);
    options.Initialize();
    // Unless the copy context demands fresh entries, an existing entry with the same kind and
    // names is reused instead of adding a duplicate.
    if (!e.ForcesNewEntries())
    {
      int index = this.IndexOfSymbol(a.CreateNode(), a.GetNamesFor(options));
      if (index != -1)
        return this[index];
    }
    ++this.IdCounter;
    EntryBase copy = new SheetTable(this);
    copy.StartIndex = this.IdCounter;
    copy.CopyFrom(a, e);
    // Flagging the source makes later calls try FindByAddress first; the cache slot below is keyed
    // by the source's id, not by the copy's new id.
    a.IsCopied = true;
    this.AddEntry(copy);
    e.CopiedEntries[a.StartIndex] = copy;
    return copy;
  }

  internal void PropagateEvent(int a, int b, Worksheet3 e, ChangeInfo g)
  {
    for (int index = 0; index < this.Count; ++index)
      this[index].ReplaceRange(a, b, e);
  }

  internal void PropagateUpdate(int a, int b, Worksheet3 e)
  {
    for (int index = 0; index < this.Count; ++index)
      this[index].RemoveRange(a, b, e);
  }

  internal void Append(EntryBase a)
  {
    this.InnerList.Add(a);
  }

  internal EntryBase FindById(int a)
  {
    for (int index = 0; index < this.InnerList.Count; ++index)
    {
      EntryBase entry = (EntryBase) this.InnerList[index];
      if (entry.StartIndex == a)
        return entry;
    }
    return null;
  }

  internal void RemoveRange(ArrayList a)
  {
    foreach (EntryBase entry in a)
    {
      this.InnerList.Remove(entry);
    }
  }

  internal void RemoveEntry(EntryBase a)
  {
    ArrayList innerList = this.InnerList;
    EntryBase entry = a;
    innerList.Remove(entry);
  }
}
