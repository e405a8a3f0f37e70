/*
 * Pairs a raw handle value with its owning Handle; ToString formats the owner first and the value
 * second through a looked-up format string.
 */
using System;
using System.Diagnostics;

internal struct PauRecord
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal IntPtr handleValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Handle handleOwner;

	public override string ToString()
	{
		return string.Format(StringTable2.Lookup(-2077888569), handleOwner, handleValue);
	}
}
