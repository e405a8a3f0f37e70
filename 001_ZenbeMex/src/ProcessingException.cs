/*
 * Exception type offering the parameterless and message constructors of System.Exception.
 */
using System;

internal class ProcessingException : System.Exception
{
	public ProcessingException() : base()
	{
	}
	
	public ProcessingException(string message) : base(message)
	{
	}
}
