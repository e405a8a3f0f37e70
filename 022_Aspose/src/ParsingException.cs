/*
 * An exception that carries only a message, with no inner exception.
 */
using System;

internal sealed class ParsingException : Exception
{
    public ParsingException(string message) : base(message)
    {
    }
}
