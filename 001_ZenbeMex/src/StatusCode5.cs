/*
 * Defines StatusCode5, an internal int-backed enumeration whose members are hidden from debugger
 * variable windows. Its values are zero, the run 1280 to 1287 and two higher values.
 */
using System.Diagnostics;

enum StatusCode5
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] StatusOption01 = 0,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] StatusOption02 = 1280,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] StatusOption03 = 1281,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] StatusOption04 = 1282,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] StatusOption05 = 1283,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] StatusOption06 = 1284,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] StatusOption07 = 1285,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] StatusOption08 = 1286,
	/// <summary>
	/// StatusOption08, 09 and 10 all equal 1286, so they are the same value at run time. Converting
	/// 1286 to text yields only one of these names, and which one is not fixed.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] StatusOption09 = 1286,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] StatusOption10 = 1286,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] StatusOption11 = 1287,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] StatusOption12 = 32817,
	/// <summary>
	/// StatusOption12 and 13 both equal 32817 and behave the same way. StatusOption01 is 0, so
	/// default(StatusCode5) is that member.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] StatusOption13 = 32817,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] StatusOption14 = 32869
}
