/*
 * Keeps Feb entries by name in an @if<Feb> store that is also indexed and removed by position. Add
 * builds a new Feb from a name and value and rejects names already present. Clone fills a fresh
 * collection by re-adding each entry in enumeration order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class NamedValueCollection : IEnumerable<Feb>, IEnumerable
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly @if<Feb> items = new @if<Feb>();

  public NamedValueCollection()
  {
  }

  internal void Add(string name, string value)
  {
    Mc.a(name, iEb.i(-613172917));
    // Duplicate names throw rather than replace, so a name appears at most once.
    if (this.items.ContainsKey(name))
      throw new InvalidOperationException(iEb.i(-612531101));
    this.items.Add(name, new Feb(name, value));
  }

  internal void Add(Deb source) => this.Add(source.e(), source.f());

  [IndexerName("Item")]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal Feb this[int index] => this.items.Values[index];

  internal void Remove(string name) => this.items.Remove(name);

  internal void RemoveAt(int index) => this.items.RemoveAt(index);

  internal void Clear() => this.items.Clear();

  internal int Count() => this.items.Count;
  /// <summary>
  /// Enumeration follows the order of the store's Values list, the same order the int indexer uses.
  /// </summary>
  public IEnumerator<Feb> GetEnumerator() => ((IEnumerable<Feb>) this.items.Values).GetEnumerator();

  IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

  internal NamedValueCollection Clone()
  {
    NamedValueCollection copy = new NamedValueCollection();
    // Each entry goes back through Add, so the copy gets new Feb objects rather than shared ones.
    foreach (Feb item in this)
      copy.Add(item.c(), item.d());
    return copy;
  }
}
