/*
 * Plain exception that only passes its message on to System.Exception.
 */
using System;

/// <summary>
/// Internal exception used by reading algorithms.
/// </summary>
internal sealed class MalformedDataException : System.Exception
{
    public MalformedDataException(string message)
        : base(message)
    {
    }
}
