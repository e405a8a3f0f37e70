/*
 * Has the same six leading fields as NativeDrawRecordA, plus a trailing bool DrawFlagB.
 */
using System;
using System.Diagnostics;

internal struct NativeDrawRecordC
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

  /// <summary>
  /// When marshalled with default settings, a bool becomes a four-byte value, but in the managed
  /// layout it is one byte, so native and managed sizes can differ.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public bool DrawFlagB;
}
