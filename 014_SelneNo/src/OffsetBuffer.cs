/*
 * Array wrapper whose indexer shifts each index by a fixed offset, so callers can use small
 * negative indices directly.
 */
using System.Runtime.CompilerServices;

internal sealed class OffsetBuffer<T>
{
  private readonly int offset;
  private readonly T[] items;

  public OffsetBuffer(int count, int stride = 3, bool centered = false)
  {
    // Six spare slots are added; e.g. count 4 and stride 3 give 18 slots, usable indices -3..14
    // uncentered or -9..8 centered, and the checked addition throws OverflowException on int
    // overflow.
    int length = count * stride + 6;
    if (centered)
    {
      this.offset = length / 2;
    }
    else
    {
      this.offset = 3;
    }
    this.items = new T[length];
  }

  [IndexerName("Element")]
  public T this[int index]
  {
    get => this.items[checked (index + this.offset)];
    set => this.items[checked (index + this.offset)] = value;
  }
}
