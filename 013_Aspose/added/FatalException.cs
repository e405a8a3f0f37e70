using System;

/// <summary>
/// Thrown when loading or processing cannot go on; its subtypes add no state.
/// </summary>
internal class FatalException : Exception
{
    public FatalException()
    {
    }

    public FatalException(string message) : base(message)
    {
    }

    public FatalException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
