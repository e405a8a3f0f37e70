/// <summary>
/// Creates an ItemWrapper for each index, over a base built with 13.
/// </summary>
internal sealed class EntryFactory : IndexedPoolBuilder
{
  internal EntryFactory() : base(13)
  {
  }

  protected override object CreateEntry(int d)
  {
    return new ItemWrapper(d);
  }
}
