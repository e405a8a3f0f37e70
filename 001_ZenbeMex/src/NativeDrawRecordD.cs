/*
 * Same as NativeDrawRecordB without DrawSizeC: five shared leading fields, then two int fields.
 */
using System;
using System.Diagnostics;

internal struct NativeDrawRecordD
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public SegmentKind DrawHandle;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr DrawOffsetA;

  /// <summary>
  /// A bool placed between IntPtr fields can leave padding before DrawOffsetB so that the pointer
  /// stays aligned to its size.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public bool DrawFlag;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr DrawOffsetB;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr DrawOffsetC;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int DrawSizeA;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int DrawSizeB;
}
