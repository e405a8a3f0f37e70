/// <summary>
/// Immutable start, length, stride and direction; GetEnd adds length to start and ignores stride,
/// so start 4 with length 3 gives 7.
/// </summary>
internal sealed class IndexRange
{
  private readonly int _start;
  private readonly int _length;
  private readonly int _stride;
  private readonly bool _ascending;

  public IndexRange(int start, int length, int stride, bool ascending)
  {
    this._start = start;
    this._length = length;
    this._stride = stride;
    this._ascending = ascending;
  }

  public int GetStart() => this._start;

  public int GetLength() => this._length;

  public int GetStride() => this._stride;

  public int GetEnd() => this.GetStart() + this.GetLength();

  public bool IsAscending() => this._ascending;
}
