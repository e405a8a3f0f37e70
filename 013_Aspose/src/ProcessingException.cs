/*
 * Exception carrying only a message, which is passed unchanged to the base Exception.
 */
using System;

internal sealed class ProcessingException : System.Exception
{
    public ProcessingException(string message) : base(message)
    {
    }
}
