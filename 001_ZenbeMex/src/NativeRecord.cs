/*
 * Value record of native state that extends NativeState's handle, parent, visibility and style
 * fields with edges, a size and an integer state.
 */
using System;
using System.Diagnostics;

#nullable disable
internal struct NativeRecord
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
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr Style;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public IntPtr ExStyle;
  /// <summary>
  /// Edges and size both describe extent, and nothing here ties them together. For example, Left 10
  /// and Right 110 do not force Width to 100.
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
  public int State;
}
