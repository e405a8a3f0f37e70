/*
 * An enumerable that is its own enumerator and yields nothing. MoveNext always returns false,
 * Reset and Dispose do nothing, and reading Current throws NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class EmptyEnumerator<T> : 
  IEnumerable<T>,
  IEnumerable,
  IEnumerator<T>,
  IDisposable,
  IEnumerator
{
  public T Current => throw new NotSupportedException(ResourceStrings2.GetString(-923744020));

  object IEnumerator.Current => (object) Current;

  public IEnumerator<T> GetEnumerator() => (IEnumerator<T>) this;

  IEnumerator IEnumerable.GetEnumerator() => (IEnumerator) this;

  public bool MoveNext() => false;

  public void Reset()
  {
  }

  public void Dispose()
  {
  }
}
