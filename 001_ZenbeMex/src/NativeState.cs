using System;
using System.Diagnostics;

#nullable disable
/// <summary>
/// Value record of handle, parent, visibility, style and extended style, with the pointer fields
/// sized to the process.
/// </summary>
internal struct NativeState
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public SegmentKind Handle;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr Parent;
  /// <summary>
  /// Visible is a managed bool, which by default marshals inside a struct as four bytes.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public bool Visible;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr Style;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr ExStyle;
}
