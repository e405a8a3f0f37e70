/*
 * Defines an abstract window over a source buffer, given by Offset and Count. Subclasses supply
 * the array, the source object and the Skip and Take slicing.
 */
namespace Aspose.Drawing.Internal;

internal abstract class BufferView<T>
{
  public readonly long Offset;
  public readonly long Count;

  protected BufferView(long offset, long count)
  {
    this.Offset = offset;
    this.Count = count;
  }

  public abstract T[] ToArray();

  public abstract object GetSource();

  public abstract BufferView<T> Skip(long count);

  public abstract BufferView<T> Take(long count);

  public bool IsWhole()
  {
    // True only at offset zero with Count equal to the length of the array ToArray returns, so
    // each call also calls ToArray.
    return this.Offset == 0L && this.Count == (long) this.ToArray().Length;
  }
}
