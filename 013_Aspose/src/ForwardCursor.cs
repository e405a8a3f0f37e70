/// <summary>
/// Steps forward through a ChunkedBuffer: Reset sets d() to -1 via v, and MoveNext raises it by one
/// until fjq.Capacity() - 1, calling b when it becomes 0 or its quotient by fjq.ItemsPerChunk
/// changes.
/// </summary>
internal sealed class ForwardCursor<T> : CursorBase<T>
{
  public ForwardCursor(ChunkedBuffer<T> buffer, bool flag)
    : base(buffer, flag)
  {
    this.Reset();
  }

  public ForwardCursor(ChunkedBuffer<T> buffer, long start, bool flag)
    : this(buffer, flag)
  {
    this.v(start - 1L);
    this.b();
  }

  public override bool MoveNext()
  {
    if (this.d() >= fjq.Capacity() - 1L)
      return false;
    long current = this.d();
    this.v(current + 1L);
    // With ItemsPerChunk 4, moving from 3 to 4 changes the quotient from 0 to 1, so b runs; 4 to 5
    // does not.
    if (this.d() == 0L || this.d() / fjq.ItemsPerChunk != (this.d() - 1L) / fjq.ItemsPerChunk)
      this.b();
    return true;
  }

  public override void Reset()
  {
    this.v(-1L);
    this.B((T[]) null);
  }
}
