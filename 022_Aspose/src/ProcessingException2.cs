/*
 * Exception type tagged with ConstantsMarker, built with no message or inner exception.
 */
using System;

[ConstantsMarker]
internal sealed class ProcessingException2 : Exception
{
	public ProcessingException2()
	{
	}
}
