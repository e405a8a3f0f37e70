/*
 * An internal serializable exception whose constructors pass their arguments unchanged to the
 * matching base Exception constructors, adding no state of its own.
 */
using System;
using System.Runtime.Serialization;

//////////////////////////////////////////////////////////////////////////
//
/// Exception thrown by the document processing library.
///
//////////////////////////////////////////////////////////////////////////

[Serializable]
internal class ProcessingException11 : Exception
{
    public ProcessingException11()
    {
    }

    public ProcessingException11(string message) : base(message)
    {
    }

    public ProcessingException11(string message, Exception innerException) : base(message, innerException)
    {
    }

    /// <summary>
    /// Rebuilds the exception from SerializationInfo during deserialization, as the Serializable
    /// attribute on the class expects.
    /// </summary>
    protected ProcessingException11(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
