/*
 * Exception type carrying only a message, with no inner exception or extra data.
 */
using System;

internal sealed class ValidationException : Exception
{
    public ValidationException(string message) : base(message)
    {
    }
}
