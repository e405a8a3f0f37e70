/*
 * Wraps another exception as its inner exception, always with one fixed message.
 */
using System;

internal sealed class cUG : Exception
{
	internal cUG(Exception innerException) : base(YFP.O(-746354634), innerException)
    {
    }
}
