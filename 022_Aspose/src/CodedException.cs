/*
 * Application exception that carries an integer code next to its message; the code is 0 unless the
 * two-argument constructor or SetErrorCode sets it.
 */
using System;

internal sealed class CodedException : ApplicationException
{
	private int errorCode;

	public CodedException()
	{
	}

	public CodedException(string message)
		: base(message)
	{
	}

	public CodedException(int errorCode, string message)
		: base(message)
	{
		this.errorCode = errorCode;
	}

	public int GetErrorCode()
	{
		return errorCode;
	}

	public void SetErrorCode(int value)
	{
		errorCode = value;
	}
}
