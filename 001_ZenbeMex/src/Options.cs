/*
 * Names ten int constants, most of them single powers of two, each hidden from debugger views.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

internal enum Options: int
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Option1 = 1,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Option2 = 16,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Option3 = 32,
	/// <summary>
	/// 48 is Option2 and Option3 combined (16 | 32), so a test such as (x &amp; Option4) == Option4
	/// needs both bits set.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Option4 = 48,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Option5 = 256,
	/// <summary>
	/// Option6 and Option7 both equal 512, so they compare equal and a stored 512 cannot say which
	/// name was meant; ToString yields only one of the two names.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Option6 = 512,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Option7 = 512,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Option8 = 1024,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Option9 = 4096,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Option10 = 8192
}
