/*
 * An exception type deriving from AppException2 whose four constructors only pass their arguments
 * on to the base.
 */
using System;
using System.Runtime.Serialization;

sealed class RecordException : AppException2
{
    public RecordException()
    {
    }

    public RecordException(String s) : base(s)
    {
    }

    public RecordException(String s, Exception exception) : base(s, exception)
    {
    }

    /// <summary>
    /// The standard constructor used when the exception is rebuilt from SerializationInfo.
    /// </summary>
    protected RecordException(SerializationInfo info, StreamingContext streamingContext) : base(info, streamingContext)
    {
    }
}
