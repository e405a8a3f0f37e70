/*
 * Serializable exception whose constructors only pass a message, an inner exception or
 * serialization data to MailMergeException.
 */
using System;
using System.Runtime.Serialization;

#pragma warning disable 1591

[Serializable]
internal sealed class RenderException3 : MailMergeException
{
    public RenderException3()
    {
    }

    public RenderException3(string message) : base(message)
    {
    }

    public RenderException3(string message, Exception innerException) : base(message, innerException)
    {
    }

    /// <summary>
    /// Serialization constructor, used to rebuild the exception from SerializationInfo.
    /// </summary>
    protected RenderException3(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
