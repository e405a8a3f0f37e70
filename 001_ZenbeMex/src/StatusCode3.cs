/*
 * Names fourteen consecutive int codes, Status00 to Status13, where each StatusNN equals 12288
 * plus NN. Every member has an explicit value and is hidden from debugger views.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

internal enum StatusCode3: int
{
	/// <summary>
	/// 12288 is 0x3000, so the codes run from 0x3000 to 0x300D. Since each value is explicit,
	/// reordering members leaves all numbers unchanged, and a range check of 12288 to 12301 covers
	/// every named code.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Status00 = 12288,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Status01 = 12289,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Status02 = 12290,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Status03 = 12291,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Status04 = 12292,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Status05 = 12293,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Status06 = 12294,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Status07 = 12295,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Status08 = 12296,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Status09 = 12297,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Status10 = 12298,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Status11 = 12299,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Status12 = 12300,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Status13 = 12301
}
