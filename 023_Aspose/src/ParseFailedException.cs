using System;

/// <summary>
/// Represents an exception thrown when parsing fails.
/// </summary>
internal sealed class ParseFailedException : Exception
{
	/// <summary>
	/// Initializes a new instance of the <see cref="ParseFailedException"/> class.
	/// </summary>
	/// <param name="message">The message.</param>
	public ParseFailedException(string message)
		: base(message)
	{
	}
}
