/// <summary>
/// Record group storing CellRange entries as hnq children keyed by id. GetItem returns the range of
/// the first hnq whose bsql matches, or null. SetItem always appends a new hnq numbered
/// childCount+1 without removing older ones, so a repeated id keeps returning the first range.
/// </summary>
internal sealed class SolverContainerSection : ObjectGroup, IIndexedStore
{
  internal SolverContainerSection() : base(NodeKind4.SolverContainer)
  {
  }

  protected override void WriteChildren(RecordWriter writer)
  {
    base.WriteChildren(writer);
    ewgj().dvyx(GetChildren().bjqo());
  }

  CellRange IIndexedStore.GetItem(int id)
  {
    for (int i = 0; i < GetChildCount(); i++)
    {
      RecordBase4 record = GetChildren()[i];
      if ((object) record is hnq)
      {
        hnq entry = (hnq) (object) record;
        if (entry.bsql == id)
        {
          return entry.bsqo();
        }
      }
    }
    return null;
  }

  void IIndexedStore.SetItem(int id, CellRange range)
  {
    hnq entry = new hnq(GetChildCount() + 1, id, range);
    GetChildren().bjqm((RecordBase4) entry);
  }
}
