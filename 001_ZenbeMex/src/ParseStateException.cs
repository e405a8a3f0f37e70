using System;

/// <summary>
/// Exception that is thrown when a parser reaches an invalid state.
/// </summary>
internal sealed class ParseStateException : InvalidOperationException
{
	/// <summary>
	/// Deriving from InvalidOperationException lets catch blocks for that type also handle
	/// parse-state failures.
	/// </summary>
	internal ParseStateException(string msg) : base(msg)
	{
	}

	internal ParseStateException(string msg, Exception ex) : base(msg, ex)
	{
	}
}
