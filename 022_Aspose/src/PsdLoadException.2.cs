/*
 * Internal exception with a fixed COM GUID, created with or without a message.
 */
using System.Runtime.InteropServices;

[Guid("ebc25cf6-9120-4283-b972-0e5520d0000E")]
internal sealed class PsdLoadException : System.Exception
{
	public PsdLoadException()
	{
	}

	public PsdLoadException(string message)
		: base(message)
	{
	}
}
