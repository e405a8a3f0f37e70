/*
 * Trace calls are dropped unless DEBUG is defined, and the body is empty.
 */
using System.Diagnostics;

internal sealed class DebugTrace
{
	[Conditional("DEBUG")]
	public static void Trace(string s)
	{
	}
}
