/*
 * Exception carrying an integer error code, which the overridden Message reports alongside the
 * base message.
 */
using System;

internal sealed class CodedException : Exception
{
	private int errorCode;

	internal CodedException(string message, int errorCode)
		: base(message)
	{
		this.SetErrorCode(errorCode);
	}

	/// <summary>
	/// Reports the stored code plus one, so a stored 0 is shown as 1.
	/// </summary>
	public override string Message => string.Format(StringTable.d(2013451324), base.Message, this.GetErrorCode() + 1);

	internal int GetErrorCode()
	{
		return this.errorCode;
	}

	internal void SetErrorCode(int errorCode)
	{
		this.errorCode = errorCode;
	}
}
