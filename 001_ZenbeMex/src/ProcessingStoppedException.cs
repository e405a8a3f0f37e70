/*
 * An exception with no message or data; only its type carries meaning.
 */
using System;

internal sealed class ProcessingStoppedException : Exception
{
	public ProcessingStoppedException()
	{
	}
}
