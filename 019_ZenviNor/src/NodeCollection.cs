/*
 * Wraps a private list of stylable children both as an IList and as a record list that visitors
 * fill or walk. One Attach clears the list and hands it to a dispatcher to refill. The other
 * Attach lets a visitor attach to the list first and then applies that visitor to each child in
 * order.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class NodeCollection : IRecordList, IList<IStylable>, ICollection<IStylable>, IEnumerable<IStylable>, IEnumerable
{
  private readonly List<IStylable> _children;

  internal NodeCollection()
  {
    this._children = new List<IStylable>();
  }

  /// <summary>
  /// Returns true only when the list is empty; any child makes it false.
  /// </summary>
  public bool HasChanges()
  {
    return this.Count <= 0;
  }

  public int Count
  {
    get => this._children.Count;
  }

  public bool IsReadOnly => false;

  public IStylable this[int index]
  {
    get => this._children[index];
    set => this._children[index] = value;
  }

  public void Attach(IVisitorDispatch dispatch)
  {
    this._children.Clear();
    dispatch.Dispatch((IRecordList) this);
  }

  /// <summary>
  /// Returns a new StringPair on each call and never removes a child.
  /// </summary>
  public IStylable Pop()
  {
    return (IStylable) new StringPair();
  }

  public void Attach(IAttachable visitor)
  {
    visitor.Attach((IRecordList) this);
    // Children are styled in list order; List.ForEach throws InvalidOperationException if the list
    // is changed during the walk.
    this._children.ForEach((System.Action<IStylable>) (c => c.ApplyStyle(visitor)));
  }

  public IEnumerator<IStylable> GetEnumerator()
  {
    return (IEnumerator<IStylable>) this._children.GetEnumerator();
  }

  IEnumerator IEnumerable.GetEnumerator() => (IEnumerator) this.GetEnumerator();

  public void Add(IStylable item) => this._children.Add(item);

  public void Clear() => this._children.Clear();

  public bool Contains(IStylable item) => this._children.Contains(item);

  public void CopyTo(IStylable[] array, int arrayIndex)
  {
    this._children.CopyTo(array, arrayIndex);
  }

  public bool Remove(IStylable item) => this._children.Remove(item);

  public int IndexOf(IStylable item) => this._children.IndexOf(item);

  public void Insert(int index, IStylable item) => this._children.Insert(index, item);

  public void RemoveAt(int index)
  {
    this._children.RemoveAt(index);
  }
}
