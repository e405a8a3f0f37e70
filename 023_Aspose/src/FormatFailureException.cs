/*
 * Exception type adding nothing beyond a parameterless constructor.
 */
using System;

internal sealed class FormatFailureException : Exception
{
    public FormatFailureException()
    {
    }
}
