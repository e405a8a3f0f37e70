/*
 * Exception carrying only a message; BlncResourceLoader throws it when a length exceeds the data.
 */
using System;

#pragma warning disable 108

internal sealed class ProcessingException : Exception
{
    public ProcessingException(string message)
        : base(message)
    {
    }
}

#pragma warning restore 108
