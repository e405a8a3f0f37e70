using System;
using System.Runtime.Serialization;

/// <summary>
/// The base of the exceptions derived from it; all constructors forward to Exception.
/// </summary>
[Serializable]
internal class ExceptionBase2 : Exception
{
    public ExceptionBase2()
    {
    }

    public ExceptionBase2(string message)
        : base(message)
    {
    }

    public ExceptionBase2(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    protected ExceptionBase2(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
