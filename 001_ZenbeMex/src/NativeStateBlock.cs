/*
 * Groups pointer-sized handles, int counters and flags into one mutable struct, with every field
 * hidden from debugger views. As a value type, assigning or passing it copies all fields, so
 * changing a copy leaves the original untouched.
 */
using System.Diagnostics;

internal struct NativeStateBlock
{
	/// <summary>
	/// Never hides this field from debugger variable and watch windows; code can still read and
	/// write it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public SegmentKind Segment;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public nint HandlePointer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public bool IsActive;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public nint BufferPointer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public nint ContextPointer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public nint StatePointer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public nint ResultPointer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public nint UserDataPointer;

	/// <summary>
	/// In a default instance, these int fields start at zero, pointers at zero and flags at false.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Index;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Length;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Offset;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Capacity;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public int Count;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public byte Kind;

	/// <summary>
	/// False in a default-constructed block, so code must set it explicitly.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public bool IsInitialized;
}
