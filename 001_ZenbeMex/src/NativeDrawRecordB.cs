/*
 * Has the same first five fields as NativeDrawRecordA, then ends with three int fields where A has
 * a fourth IntPtr.
 */
using System;
using System.Diagnostics;

internal struct NativeDrawRecordB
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

  /// <summary>
  /// These ints follow three IntPtr fields, so their offsets differ between 32-bit and 64-bit
  /// processes.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int DrawSizeA;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int DrawSizeB;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int DrawSizeC;
}
