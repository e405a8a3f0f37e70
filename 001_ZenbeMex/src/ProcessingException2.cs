/*
 * Exception subclass whose three constructors pass message and inner exception to Exception.
 */
using System;

internal class ProcessingException2 : Exception
{
    public ProcessingException2()
    {
    }

    public ProcessingException2(string message) : base(message)
    {
    }

    public ProcessingException2(string message, Exception inner) : base(message, inner)
    {
    }
}
