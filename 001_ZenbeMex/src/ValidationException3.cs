/*
 * An exception type, created with or without a message, that adds no members.
 */
using System;

internal sealed class ValidationException3 : Exception
{
    public ValidationException3(string message) : base(message)
    {
    }

    public ValidationException3()
    {
    }
}
