/*
 * Wraps an item sequence in a value type that enumerates it, and compares and hashes by the
 * wrapped sequence object itself.
 */
using System.Collections;
using System.Collections.Generic;

internal readonly partial struct SequenceWrapper<T> : IEnumerable<T>, IEnumerable where T : HashableItem
{
  public SequenceWrapper(IEnumerable<T> items)
  {
    ArgumentChecks.NotNull(items, Tags.Get(1325165822));
    this.source = items;
  }

  /// <summary>
  /// A default struct has a null source, so enumeration falls back to EmptyItems.
  /// </summary>
  public IEnumerator<T> GetEnumerator() => (this.source ?? SequenceWrapper<T>.EmptyItems).GetEnumerator();

  IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

  /// <summary>
  /// Compares the two sources with their own Equals, not element by element.
  /// </summary>
  public bool Equals(SequenceWrapper<T> other) => object.Equals(this.source, other.source);

  public override bool Equals(object obj) => obj is SequenceWrapper<T> other && this.Equals(other);

  public override int GetHashCode()
  {
    return this.source == null ? 0 : this.source.GetHashCode();
  }
}
