/*
 * A sealed exception that only passes its message to Exception.
 */
using System;

internal sealed class CodecException : Exception
{
    public CodecException( string message ) : base( message )
    {
    }
}
