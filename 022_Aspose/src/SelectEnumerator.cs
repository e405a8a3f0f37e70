/*
 * Lazily maps each item of a source sequence through a mapper, acting as both the sequence and its
 * single enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class SelectEnumerator<TSource, TResult> : IEnumerable<TResult>, IEnumerable, IEnumerator<TResult>, IDisposable, IEnumerator
{
  private readonly Mapper<TSource, TResult> mapper;
  private readonly IEnumerator<TSource> source;

  /// <summary>
  /// The source enumerator is taken at construction and GetEnumerator returns this same object. The
  /// sequence can therefore be walked only once, and a second foreach continues from the shared
  /// cursor.
  /// </summary>
  public SelectEnumerator(IEnumerable<TSource> items, Mapper<TSource, TResult> mapper)
  {
    this.mapper = mapper;
    this.source = items.GetEnumerator();
  }

  /// <summary>
  /// The mapper runs on every read of Current, so reading it twice maps the item twice.
  /// </summary>
  public TResult Current => this.mapper(this.source.Current);

  object IEnumerator.Current => (object) this.Current;

  public bool MoveNext() => this.source.MoveNext();

  public void Reset() => this.source.Reset();

  public IEnumerator<TResult> GetEnumerator() => (IEnumerator<TResult>) this;

  IEnumerator IEnumerable.GetEnumerator() => (IEnumerator) this.GetEnumerator();

  /// <summary>
  /// Disposes the source enumerator, which a foreach does when it ends, so the shared cursor is
  /// finished after the first complete walk.
  /// </summary>
  public void Dispose() => this.source.Dispose();
}
