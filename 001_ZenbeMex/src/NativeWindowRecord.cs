/*
 * Struct with four IntPtr handles, five int flag fields, two strings marshalled as LPTStr, and a
 * trailing int style field, in sequential order.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

internal struct NativeWindowRecord
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal IntPtr WindowHandleA;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal IntPtr WindowHandleB;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal IntPtr WindowHandleC;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal IntPtr WindowHandleD;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int WindowFlagsA;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int WindowFlagsB;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int WindowFlagsC;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int WindowFlagsD;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int WindowFlagsE;

  /// <summary>
  /// LPTStr makes the marshaller pass a pointer to a null-terminated string in the platform's
  /// default character set. In the native layout this field is therefore pointer-sized and does not
  /// hold the characters inline; WindowClassName below works the same way.
  /// </summary>
  [MarshalAs(UnmanagedType.LPTStr)]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string WindowTitle;

  [MarshalAs(UnmanagedType.LPTStr)]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal string WindowClassName;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal int WindowStyle;
}
