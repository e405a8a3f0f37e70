using System;
using System.Runtime.Serialization;

/// <summary>
/// Base of the AppException2 family; it adds nothing to Exception but the usual four constructors its
/// subclasses call.
/// </summary>
[Serializable]
internal class AppException2 : Exception
{
    public AppException2()
    {
    }

    public AppException2(string message)
        : base(message)
    {
    }

    public AppException2(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    protected AppException2(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
