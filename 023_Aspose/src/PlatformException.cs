/*
 * An exception that carries only a message, passed unchanged to System.Exception.
 */
using System;

internal sealed class PlatformException : global::System.Exception
{
    public PlatformException(string message) : base(message)
    {
    }
}
