/*
 * Struct with a SegmentKind, a bool and four IntPtr fields in declared order. Structs default to
 * sequential layout, so reordering these fields changes the memory layout.
 */
using System;
using System.Diagnostics;

internal struct NativeDrawRecordA
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public SegmentKind DrawHandle;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr DrawOffsetA;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public bool DrawFlag;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr DrawOffsetB;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr DrawOffsetC;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr DrawOffsetD;
}
