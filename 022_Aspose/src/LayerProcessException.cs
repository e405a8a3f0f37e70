/*
 * Exception that carries only a message string, passed to the base Exception.
 */
using System;

internal sealed class LayerProcessException : Exception
{
    public LayerProcessException(string message) : base(message)
    {
    }
}
