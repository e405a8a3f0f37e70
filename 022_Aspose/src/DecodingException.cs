/*
 * Exception type with only a parameterless constructor and no extra data.
 */
using System;

internal sealed class DecodingException : System.Exception
{
    public DecodingException()
    {
    }
}
