using System;

/// <summary>
/// Raised when a MIME header value cannot be parsed.
/// </summary>
internal sealed class MimeHeaderException : InvalidOperationException
{
	internal MimeHeaderException(string message)
		: base(message)
	{
	}
}
