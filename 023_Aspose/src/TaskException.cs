/*
 * An exception that only carries a message to the base Exception.
 */
using System;

internal sealed class TaskException : Exception
{
    public TaskException(string message)
        : base(message)
    {
    }
}
