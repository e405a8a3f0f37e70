/*
 * Struct that pairs an int count with an IntPtr to data that it does not allocate or free.
 */
using System;
using System.Diagnostics;

internal struct NativeSizeRecord
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Count;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr Data;
}
