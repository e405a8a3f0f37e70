/*
 * An immutable pair of two values with value-based equality. Equals and GetHashCode both use the
 * default equality comparer for each type argument, so equal pairs hash alike. ToString prints
 * both values under fixed labels.
 */
using System;
using System.Collections.Generic;

internal sealed class Pair<T0, T1>
{
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private readonly T0 first;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private readonly T1 second;

  [System.Diagnostics.DebuggerHidden]
  public Pair(T0 first, T1 second)
  {
    this.first = first;
    this.second = second;
  }

  public T0 GetFirst() {
      return this.first;
  }

  public T1 GetSecond() {
      return this.second;
  }

  [System.Diagnostics.DebuggerHidden]
  public override bool Equals(object obj) {
      // The reference check returns early when a pair is compared with itself.
      if (this == obj) {
          return true;
      }

    // The 'as' cast yields null for any other type, including a Pair with different type
    // arguments, so Equals then returns false.
    Pair<T0, T1> x = obj as Pair<T0, T1>;
    return x != null
      && System.Collections.Generic.EqualityComparer<T0>.Default.Equals(this.first, x.first)
      && System.Collections.Generic.EqualityComparer<T1>.Default.Equals(this.second, x.second);
  }

  [System.Diagnostics.DebuggerHidden]
  public override int GetHashCode() {
    // This mixes the first hash into a constant before adding the second, so swapping the values
    // usually changes the result. Any overflow wraps in the default unchecked context.
    return -1521134295 * (1061202883 + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(this.first)) + System.Collections.Generic.EqualityComparer<T1>.Default.GetHashCode(this.second);
  }

  [System.Diagnostics.DebuggerHidden]
  public override string ToString()
  {
    // The doubled braces print literal braces. A null member is passed as null, which
    // string.Format renders as empty text.
    return string.Format((System.IFormatProvider) null, "{{ <>h__TransparentIdentifier12 = {0}, spanContentStartIndex = {1} }}", new object[2]
    {
      this.first != null ? this.first.ToString() : null,
      this.second != null ? this.second.ToString() : null
    });
  }
}
