/*
 * Describes fields laid out in declaration order for exchange with native code: flags, an owner of
 * type gnl, a callback marshaled as a native function pointer, two int fields and seven
 * pointer-sized fields. With CharSet.Auto and IntPtr members, the marshaled size depends on the
 * platform, so StructSize is measured once at run time instead of being fixed.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
internal struct NativeLayout
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public uint flags;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public gnl owner;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[MarshalAs(UnmanagedType.FunctionPtr)]
	public NativeTransformCallback callback;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int itemCount;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int itemIndex;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr data;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr dataEnd;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr cursor;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr limit;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr padding;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr auxiliary;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr extra;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static uint StructSize = (uint)Marshal.SizeOf(default(NativeLayout));
}
