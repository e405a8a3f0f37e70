/// <summary>
/// An application exception carrying an integer error code with its message; the code stays zero
/// unless set by the two-argument constructor or SetErrorCode.
/// </summary>
internal sealed class CodedException : System.ApplicationException
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int errorCode;

	public CodedException()
	{
	}

	public CodedException(string message)
		: base(message)
	{
	}

	public CodedException(int code, string message)
		: base(message)
	{
		errorCode = code;
	}

	public int GetErrorCode()
	{
		return errorCode;
	}

	public void SetErrorCode(int code)
	{
		errorCode = code;
	}
}
