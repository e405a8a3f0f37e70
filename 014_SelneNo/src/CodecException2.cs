/*
 * Exception type with two constructors: message only, or message plus an inner exception.
 */
using System;

internal class CodecException2 : System.Exception
{
    public CodecException2(string message) : base(message)
    {
    }

    public CodecException2(string message, System.Exception inner) : base(message, inner)
    {
    }
}
