/*
 * An exception that carries several inner exceptions. It exposes the first one as the standard
 * InnerException, and a null array is stored as an empty one.
 */
using System;

[Serializable]
internal sealed class AggregateRenderException : Exception
{
    private readonly Exception[] innerExceptions;

    public AggregateRenderException(string msg, Exception[] argInnerExceptions) : base(msg, argInnerExceptions != null && argInnerExceptions.Length > 0 ? argInnerExceptions[0] : null)
    {
        this.innerExceptions = argInnerExceptions ?? new Exception[] { };
    }

    public Exception[] InnerExceptions()
    {
        return this.innerExceptions;
    }
}
