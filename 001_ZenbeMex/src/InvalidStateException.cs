/*
 * An InvalidOperationException subtype with the usual constructors, plus a Create helper that
 * formats the message with page-state details first.
 */
using System;
using System.Runtime.Serialization;

internal class InvalidStateException : InvalidOperationException
{
	public InvalidStateException()
	{
	}

	public InvalidStateException(string message)
		: base(message)
	{
	}

	public InvalidStateException(string message, Exception innerException)
		: base(message, innerException)
	{
	}

	protected InvalidStateException(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}

	/// <summary>
	/// Create runs the message through ErrorFormatter.dfpx along with the page state and context,
	/// and only returns the exception; the caller must throw it.
	/// </summary>
	internal static InvalidStateException Create(IPageState pageState, string context, string message)
	{
		message = ErrorFormatter.dfpx(pageState, context, message);
		return new InvalidStateException(message);
	}
}
