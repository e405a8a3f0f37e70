using System;

/// <summary>
/// Raised when layout reaches a state it cannot continue from.
/// </summary>
internal sealed class DCh : InvalidOperationException
{
	internal DCh(string message)
		: base(message)
	{
	}
}
