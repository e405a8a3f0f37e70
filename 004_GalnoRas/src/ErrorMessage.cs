/*
 * Holds an optional error text in which a null message means success, so the struct converts
 * implicitly to true exactly when no error is stored. A non-null message must contain a
 * non-whitespace character, and empty or whitespace text throws ArgumentException.
 */
using System;
using System.Diagnostics;

internal struct ErrorMessage : IEquatable<ErrorMessage>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string message;

	public ErrorMessage(string message)
	{
		if (message == null)
		{
			this.message = null;
			return;
		}
		if (string.IsNullOrWhiteSpace(message))
		{
			throw new ArgumentException("Message cannot be empty or whitespaced", "message");
		}
		this.message = message;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ErrorMessage Empty = new ErrorMessage(null);

	public bool IsEmpty()
	{
		return message == null;
	}

	public string GetMessage()
	{
		return message;
	}

	public override string ToString()
	{
		return GetMessage() ?? "success";
	}

	public bool Equals(ErrorMessage other)
	{
		return string.Equals(message, other.message);
	}

	public override bool Equals(object other)
	{
		if (!(other is ErrorMessage))
		{
			return false;
		}
		return Equals((ErrorMessage)other);
	}

	public override int GetHashCode()
	{
		// Null hashes to 0, matching Equals, under which two null messages are equal.
		if (message == null)
		{
			return 0;
		}
		return message.GetHashCode();
	}

	public static bool operator ==(ErrorMessage left, ErrorMessage right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(ErrorMessage left, ErrorMessage right)
	{
		return !left.Equals(right);
	}

	public static implicit operator bool(ErrorMessage status)
	{
		return status.IsEmpty();
	}
}
