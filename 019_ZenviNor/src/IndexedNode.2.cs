/*
 * Entity that carries one integer index. It is built either from the index alone, with base values
 * -1 and -1, or from an nyz item's index and two values.
 */
using System.Collections.Generic;

#nullable disable
internal sealed class IndexedNode : CadEntityBase
{
  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  private readonly int index;

  public IndexedNode(int index)
    : base(-1, -1)
  {
    this.index = index;
  }

  public IndexedNode(nyz item)
    : base(item.bexv(), item.bexw())
  {
    this.index = item.cnoi();
  }

  [global::System.Runtime.CompilerServices.SpecialName]
  public override CadObjectKind __ne6ddb46e7580ff1ecfe22a27() => CadObjectKind.IndexedNode;

  public int GetIndex() => this.index;

  public override IEnumerable<CadObjectItem> GetItems()
  {
    // Only the index is carried over: the item always holds -1 for its other two values, whatever
    // the base holds.
    yield return new nyz(this.index, -1, -1);
  }
}
