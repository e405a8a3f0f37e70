/*
 * Value record pairing handle and instance pointers with left, top, right and bottom integers and
 * a style.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

#nullable disable
internal struct NativeHeader4
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal IntPtr Handle;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal IntPtr Instance;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int Left;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int Top;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int Right;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int Bottom;
  /// <summary>
  /// MarshalAs U4 makes the CharSetMode style marshal as an unsigned four-byte integer, whatever
  /// the enum's underlying type.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  [MarshalAs(UnmanagedType.U4)]
  internal CharSetMode Style;
}
