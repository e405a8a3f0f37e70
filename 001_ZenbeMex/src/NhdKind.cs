/*
 * Defines a two-value enum: Primary is zero and Secondary is one.
 */
using System.Diagnostics;

internal enum NhdKind
{
	/// <summary>
	/// Asks debuggers to hide this member in variable views.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Primary,
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Secondary
}
