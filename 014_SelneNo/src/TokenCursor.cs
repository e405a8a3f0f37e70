/// <summary>
/// Cursor over an OffsetTable2 that holds a position and the value read for it.
/// </summary>
internal sealed class TokenCursor
{
  private OffsetTable2 owner;
  private int index;
  private int count;

  public TokenCursor(OffsetTable2 a, int b, int c)
  {
    this.SetOwner(a);
    this.SetIndex(b);
    this.SetCount(c);
  }

  public int GetCount() => this.count;

  public void SetCount(int a) => this.count = a;

  public int GetIndex() => this.index;

  public void SetIndex(int a) => this.index = a;

  public OffsetTable2 GetOwner() => this.owner;

  public void SetOwner(OffsetTable2 a) => this.owner = a;

  public void Advance()
  {
    int num = this.GetIndex();
    this.SetIndex(num + 1);
    // Reloads the count from the owner at the new index. From index 2, Advance moves to 3 and
    // takes GetOffset(3).
    this.SetCount(this.GetOwner().GetOffset(this.GetIndex()));
  }
}
