/*
 * Names the integers 2 through 36 as Level2 to Level36, thirty-five int-backed members, each
 * hidden from debugger views by DebuggerBrowsable Never. Only the first member has an explicit
 * value; each later one takes the previous value plus one, so every member's number matches the
 * digits in its name.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

internal enum Level: int
{
	/// <summary>
	/// Starting at 2 leaves 0 and 1 unnamed. default(Level) is 0 and matches no member, and
	/// Enum.IsDefined(typeof(Level), 1) is false, so validation can check the range 2 to 36.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level2 = 2,
	/// <summary>
	/// Because numbering is implicit, inserting a member shifts every later value up by one. For
	/// example, a new entry after Level2 would make Level3 equal 4, and stored numbers would no
	/// longer line up with names.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level3,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level4,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level5,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level6,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level7,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level8,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level9,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level10,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level11,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level12,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level13,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level14,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level15,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level16,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level17,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level18,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level19,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level20,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level21,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level22,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level23,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level24,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level25,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level26,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level27,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level28,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level29,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level30,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level31,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level32,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level33,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level34,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level35,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Level36
}
