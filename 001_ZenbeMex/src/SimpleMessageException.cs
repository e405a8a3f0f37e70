/*
 * An ApplicationException whose Message returns exactly the constructor's string, with the backing
 * field hidden from debugger views.
 */
using System;
using System.Diagnostics;

internal sealed class SimpleMessageException : System.ApplicationException
{
	public SimpleMessageException(string message)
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

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string message;
}
