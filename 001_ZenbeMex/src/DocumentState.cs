/*
 * Groups one Document's registries for styles, tables, bookmarks, shapes, index and counters, each
 * created fresh, with a level and a dirty flag. SetLevel marks the state dirty, while the
 * constructor starts it clean.
 */
using ZenbeMex;

internal sealed class DocumentState
{
  private readonly SubscriptionTable styles;
  private readonly TableRegistry tables;
  private readonly InlineSet bookmarks;
  private readonly NamedScopeRegistry shapes;
  private readonly DocumentIndex index;
  private readonly CounterSet counters;
  private int level;
  private bool dirty;

  internal DocumentState(Document document)
  {
    this.styles = new SubscriptionTable();
    this.tables = new TableRegistry();
    this.bookmarks = new InlineSet();
    this.shapes = new NamedScopeRegistry();
    // The index is the only member built from the document itself.
    this.index = new DocumentIndex(document);
    this.counters = new CounterSet();
    this.SetDirty(false);
  }

  internal SubscriptionTable GetStyles()
  {
    return this.styles;
  }

  internal TableRegistry GetTables()
  {
    return this.tables;
  }

  internal InlineSet GetBookmarks()
  {
    return this.bookmarks;
  }

  internal NamedScopeRegistry GetShapes()
  {
    return this.shapes;
  }

  internal DocumentIndex GetIndex()
  {
    return this.index;
  }

  internal CounterSet GetCounters()
  {
    return this.counters;
  }

  internal int GetLevel()
  {
    return this.level;
  }

  internal void SetLevel(int level)
  {
    this.level = level;
    this.SetDirty(true);
  }

  internal bool IsDirty()
  {
    return this.dirty;
  }

  internal void SetDirty(bool value)
  {
    this.dirty = value;
  }
}
