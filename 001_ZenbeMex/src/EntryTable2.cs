/// <summary>
/// Indexed list of table entries whose slot 0 is seeded at construction; SetEntry and
/// SetEntryWithRange store entries whose first argument is 1 and 2 respectively.
/// </summary>
internal sealed class EntryTable2
{
  private readonly IndexedList2<TableEntry> entries = new IndexedList2<TableEntry>();

  public EntryTable2()
  {
    this.entries.Set(0, new TableEntry(0, 0, (int) ushort.MaxValue));
  }

  public void SetEntry(int index, int value) => this.entries.Set(index, new TableEntry(1, value, 0));

  public void SetEntryWithRange(int index, int value, int range) => this.entries.Set(index, new TableEntry(2, value, range));

  public IndexedList2<TableEntry> GetEntries() => this.entries;
}
