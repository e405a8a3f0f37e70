/*
 * Static table, shared by all instances, that maps integer codes 0 to 3 to text labels for focus
 * and exposure lock modes; other codes have no entry.
 */
using System.Collections.Generic;

internal sealed class FocusLockModes : EnumValueInterpreter3<int>
{
	#region Static Fields

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string>
		modes = new Dictionary<int, string>
				{
					{ 0, "AF/AE lock stop" },
					{ 1, "AE lock/AF" },
					{ 2, "AF/AF lock, No AE lock" },
					{ 3, "AE/AF, No AE lock" }
				};

	#endregion
}
