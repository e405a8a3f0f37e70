/*
 * Marker exception with no message or data of its own.
 */
using System;

internal sealed class AbortException : Exception
{
	public AbortException()
	{
	}
}
