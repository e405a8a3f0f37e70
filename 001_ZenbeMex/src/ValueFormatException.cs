/// <summary>
/// An exception whose Message returns the string passed to the constructor; the backing field is
/// hidden from debugger views.
/// </summary>
internal sealed class ValueFormatException : System.ApplicationException
{
	public ValueFormatException(string message)
	{
		this.message = message;
	}

	public override string Message
	{
		get
		{
			return this.message;
		}
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string message;
}
