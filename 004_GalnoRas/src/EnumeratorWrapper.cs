/*
 * Forwards Advance, Rewind and GetCurrentItem to MoveNext, Reset and Current of one
 * IEnumerator<T0>. Callers must get true from Advance before reading the current item.
 */
using System.Collections;
using System.Collections.Generic;

[MetadataAttribute("Manual porting by design.")]
internal sealed class EnumeratorWrapper<T0>
{
  private readonly IEnumerator<T0> innerEnumerator;

  public EnumeratorWrapper(IEnumerator<T0> enumerator)
  {
    this.innerEnumerator = enumerator;
  }

  public bool Advance()
  {
    return this.innerEnumerator.MoveNext();
  }

  public void Rewind()
  {
    this.innerEnumerator.Reset();
  }

  public T0 GetCurrentItem()
  {
    return this.innerEnumerator.Current;
  }

  [LabelAttribute12("C++ doesn't support untyped collection interfaces")]
  protected IEnumerator NonGenericEnumerator
  {
    get
    {
      // This is the same enumerator object, so moving it also moves the wrapper.
      return (IEnumerator) this.innerEnumerator;
    }
  }
}
