/*
 * Exception type carrying a message and, optionally, the inner exception that caused it.
 */
using System;

internal sealed class EvaluationException : Exception
{
    public EvaluationException(string message)
        : base(message)
    {
    }

    public EvaluationException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
