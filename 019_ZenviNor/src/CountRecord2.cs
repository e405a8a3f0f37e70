/*
 * Holds one integer count; Reset reloads it by reading a 32-bit integer from the underlying bytes,
 * and the constructor tags the record as the Count kind.
 */
#nullable disable

internal sealed class CountRecord2 : ByteStreamReader3
{
  private int count;

  public CountRecord2(byte[] bytes)
    : base(bytes)
  {
    this.SetOwner(RecordKind2.Count);
  }

  public int GetCount()
  {
    return this.count;
  }

  public void SetCount(int value) => this.count = value;

  public override void Reset() => this.SetCount(this.ReadInt32());
}
