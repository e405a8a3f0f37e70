/*
 * Records access state in a single byte of flags. Exclusive and Shared access are set by the Enter
 * methods and cleared together by Exit. The Pending bit is set and cleared on its own and survives
 * Exit.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal struct AccessState
{
	[Flags]
	internal enum AccessFlags : byte
	{
		None = 0,
		Exclusive = 1,
		Shared = 2,
		Pending = 4,
		/// <summary>
		/// 252 is 0b11111100, so masking with it drops Exclusive and Shared but keeps Pending. 251
		/// is 0b11111011 and drops only Pending.
		/// </summary>
		ClearAccess = 252,
		ClearPending = 251
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AccessFlags flags;

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public void EnterExclusive()
	{
		// If Exclusive is already set, OFG.n is called before the bit is set again.
		if ((flags & AccessFlags.Exclusive) == AccessFlags.Exclusive)
		{
			OFG.n();
		}
		flags |= AccessFlags.Exclusive;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public void EnterShared()
	{
		// Only Exclusive is checked here, so repeated EnterShared calls just set the same Shared
		// bit again.
		if ((flags & AccessFlags.Exclusive) == AccessFlags.Exclusive)
		{
			OFG.n();
		}
		flags |= AccessFlags.Shared;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public void Exit()
	{
		// OFG.B is called only when neither access bit is set.
		if ((flags & AccessFlags.Exclusive) != AccessFlags.Exclusive && (flags & AccessFlags.Shared) != AccessFlags.Shared)
		{
			OFG.B();
		}
		flags &= AccessFlags.ClearAccess;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public void SetPending()
	{
		flags |= AccessFlags.Pending;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public void ClearPending()
	{
		flags &= AccessFlags.ClearPending;
	}

	public bool IsPending()
	{
		return (flags & AccessFlags.Pending) == AccessFlags.Pending;
	}

	public bool IsExclusive()
	{
		return (flags & AccessFlags.Exclusive) == AccessFlags.Exclusive;
	}
}
