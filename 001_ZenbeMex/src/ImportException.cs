/*
 * An exception that carries only an optional message.
 */
using System;

internal class ImportException : Exception
{
    public ImportException()
    {
    }

    public ImportException(string message)
        : base(message)
    {
    }
}
