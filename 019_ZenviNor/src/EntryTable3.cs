/*
 * Keeps TextCursor entries keyed by name, each created from its name and a flags value that is 0
 * unless given. AddEntry throws on a duplicate name. GetOrAddEntry checks first, so repeated calls
 * return the same instance. The indexer throws for an unknown name.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class EntryTable3 : IEnumerable<TextCursor>, IEnumerable
{
  private Dictionary<string, TextCursor> entries;

  internal EntryTable3()
  {
    this.entries = new Dictionary<string, TextCursor>();
  }

  internal void AddEntry(string name)
  {
    this.AddEntryWithFlags(name, 0);
  }

  internal void AddEntryWithFlags(string name, int flags)
  {
    this.entries.Add(name, new TextCursor(name, flags));
  }

  public bool ContainsEntry(string name)
  {
    return this.entries.ContainsKey(name);
  }

  public TextCursor this[string name] => this.entries[name];

  internal TextCursor GetOrAddEntry(string name)
  {
    if (!this.ContainsEntry(name))
      this.AddEntry(name);
    return this[name];
  }

  internal EntryTable3 Clone()
  {
    EntryTable3 copy = new EntryTable3();
    copy.entries = new Dictionary<string, TextCursor>();
    foreach (TextCursor entry in (Dictionary<string, TextCursor>.ValueCollection) this.entries.Values)
      copy.entries.Add(entry.GetText(), entry.Duplicate());
    return copy;
  }

  public IEnumerator<TextCursor> GetEnumerator()
  {
    return (IEnumerator<TextCursor>) this.entries.Values.GetEnumerator();
  }

  IEnumerator IEnumerable.GetEnumerator() => (IEnumerator) this.GetEnumerator();
}
