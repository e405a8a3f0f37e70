/*
 * Bundles one message: its SegmentKind event, a handle, a set flag, two pointer-sized parameters,
 * an id and a CallbackInfo, with every field hidden from debugger views.
 */
using System;
using System.Diagnostics;

internal struct NativeMessage2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public SegmentKind Event;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public nint Handle;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public bool IsSet;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public nint FirstParam;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public nint SecondParam;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Id;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public CallbackInfo Callback;
}
