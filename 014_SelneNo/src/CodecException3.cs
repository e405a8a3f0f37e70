/*
 * Exception type that only carries a message, passed straight to the base Exception.
 */
using System;

internal sealed class CodecException3 : Exception
{
    public CodecException3(string msg) : base(msg)
    {
    
    }
}
