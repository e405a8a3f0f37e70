/*
 * Struct with one nullable int followed by three int counts. Nullable<int> stores a HasValue flag
 * next to the value, so OptionalValue takes eight bytes.
 */
using System.Diagnostics;

internal struct NativeOptionalRecord
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int? OptionalValue;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int OptionalCountA;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int OptionalCountB;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int OptionalCountC;
}
