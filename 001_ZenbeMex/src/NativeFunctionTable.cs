/*
 * Holds twenty-four pointer-sized slots in one value type, and every field is hidden from debugger
 * variable windows. The struct gets the C# default sequential layout, so each slot's byte offset
 * follows from its place in the declaration list.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Slot n lies at (n - 1) * IntPtr.Size bytes, so Slot03 sits at offset 16 in a 64-bit process and
/// at 8 in a 32-bit one; inserting, removing or reordering fields shifts every later offset and
/// changes the total size of 24 * IntPtr.Size.
/// </summary>
internal struct NativeFunctionTable
{
	/// <summary>
	/// DebuggerBrowsableState.Never keeps each slot out of the debugger's locals and watch views;
	/// it changes neither layout nor runtime behavior.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot01;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot02;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot03;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot04;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot05;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot06;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot07;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot08;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot09;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot10;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot11;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot12;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot13;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot14;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot15;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot16;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot17;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot18;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot19;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot20;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot21;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot22;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot23;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public IntPtr Slot24;
}
