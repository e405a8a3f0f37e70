/*
 * Looks up native procedure addresses in two modules whose handles come from NativeMethods2.bdzb
 * and are released in Dispose. A zero handle counts as not loaded.
 */
using System;

namespace ZenbeMex;

internal sealed class NativeFunctionResolver : NativeBindingBase
{
	/// <summary>
	/// Instance field initializers run before the base constructor, so both modules load even
	/// before NativeBindingBase's constructor executes.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private IntPtr primaryModule = NativeMethods2.bdzb(StringTable2.Lookup(-2077892633));

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private IntPtr secondaryModule = NativeMethods2.bdzb(StringTable2.Lookup(-2077893100));

	public NativeFunctionResolver(CodeResult source, NativeDisplay display, IRawSession session, int firstValue, int secondValue, AccessFlags2 flags)
		: base(source, display, session, firstValue, secondValue, flags)
	{
	}

	public NativeFunctionResolver(ConnectionKey key, NativeDisplay display, IRawSession session, int firstValue, int secondValue, AccessFlags2 flags)
		: base(key, display, session, firstValue, secondValue, flags)
	{
	}

	protected override IntPtr ResolveProcedure(IntPtr procedureName, ConfigAttributes attributes)
	{
		// Secondary or Extended tries the secondary module first. If that module is not loaded,
		// the primary one is used only when Primary is also set; otherwise the result is zero.
		if ((attributes & (ConfigAttributes.Secondary | ConfigAttributes.Extended)) != 0 && secondaryModule != IntPtr.Zero)
		{
			return NativeMethods2.bdzf(secondaryModule, procedureName);
		}
		if ((attributes & ConfigAttributes.Primary) != 0 && primaryModule != IntPtr.Zero)
		{
			return NativeMethods2.bdzf(primaryModule, procedureName);
		}
		return IntPtr.Zero;
	}

	protected override void Dispose(bool disposing)
	{
		if (primaryModule != IntPtr.Zero)
		{
			NativeMethods2.bdzc(primaryModule);
		}
		if (secondaryModule != IntPtr.Zero)
		{
			NativeMethods2.bdzc(secondaryModule);
		}
		// Both handles are zeroed after release, so a second Dispose call frees nothing again.
		secondaryModule = IntPtr.Zero;
		primaryModule = secondaryModule;
		base.Dispose(disposing);
	}
}
