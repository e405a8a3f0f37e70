using System;

/// <summary>
/// Exception that carries an error code.
/// </summary>
internal sealed class ErrorCodeException : ApplicationException
{
	/// <summary>
	/// Stays zero unless the constructor that takes a code sets it.
	/// </summary>
	private int errorCode;

	public ErrorCodeException()
	{
	}

	public ErrorCodeException(string message) : base(message)
	{
	}

	public ErrorCodeException(int errorCode, string message) : base(message)
	{
		this.errorCode = errorCode;
	}
}
