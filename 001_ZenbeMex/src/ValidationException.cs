/*
 * Parameterless exception type that carries no message, inner exception or extra data.
 */
using System;

internal sealed class ValidationException : Exception
{
    public ValidationException()
    {
    }
}
