/*
 * Names eight slots, Slot0 to Slot7, with each member marked hidden from debugger browsing.
 */
using System.Diagnostics;

/// <summary>
/// Values are implicit, 0 through 7 in declaration order, so reordering members changes the stored
/// numbers.
/// </summary>
internal enum SlotKind2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Slot0,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Slot1,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Slot2,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Slot3,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Slot4,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Slot5,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Slot6,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Slot7
}
