using System;
using System.Diagnostics;

#nullable disable
/// <summary>
/// Value record of native window-like state. It holds handle, parent, owner, menu and instance
/// pointers, style and extended style, edges and size, and visibility and focus flags.
/// </summary>
internal struct NativeWindowState
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public SegmentKind Handle;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr Parent;
  /// <summary>
  /// Visible and Focused are managed bools, which by default marshal inside a struct as four-byte
  /// values.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public bool Visible;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr Style;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr ExStyle;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr Owner;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr Menu;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr Instance;
  /// <summary>
  /// Edges and size are stored separately, and nothing here keeps them consistent. For example,
  /// Left 0 and Right 200 still allow any Width.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Left;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Top;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Right;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Bottom;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Width;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public int Height;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public bool Focused;
}
