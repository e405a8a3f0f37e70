/*
 * Exception type whose three constructors pass their message and inner exception unchanged to
 * Exception.
 */
using System;

internal class CodecException4 : Exception
{
    public CodecException4()
    {
    }

    public CodecException4(string message)
        : base(message)
    {
    }

    public CodecException4(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
