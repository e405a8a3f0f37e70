/*
 * Readiness checker whose IsReady always returns false.
 */
using System.Runtime.CompilerServices;

internal sealed class LegacyHandler : IReadinessChecker
{
	private int code;

	public LegacyHandler()
	{
		code = 62;
	}

	[SpecialName]
	public bool IsReady()
	{
		return false;
	}
}
