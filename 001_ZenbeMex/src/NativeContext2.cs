/*
 * Value record of native state: a handle, parent, style, extended style and owner pointers, a
 * visibility flag and an integer size.
 */
using System;
using System.Diagnostics;

#nullable disable
internal struct NativeContext2
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public SegmentKind Handle;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr Parent;
  /// <summary>
  /// Visible is a managed bool, which by default marshals inside a struct as a four-byte value.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public bool Visible;
  /// <summary>
  /// Style and ExStyle are IntPtr, so their width follows the process bitness: 4 bytes in a 32-bit
  /// process, 8 in a 64-bit one.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr Style;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr ExStyle;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr Owner;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Width;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Height;
}
