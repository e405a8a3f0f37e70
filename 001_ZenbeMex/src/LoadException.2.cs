/*
 * Exception with a message constructor and a parameterless constructor.
 */
using System;

internal class LoadException : Exception
{
    public LoadException(string message) : base(message)
    { }

    public LoadException()
    {
    }
}
