/*
 * Plain exception type created with no message or one message.
 */
using System;

internal sealed class DataException : System.Exception
{
	public DataException() : base() { }
	public DataException(string message) : base(message) { }
}
