/*
 * An ApplicationException type with the standard set of constructors: no arguments, a message, a
 * message with an inner exception, and the serialization constructor used when an instance is
 * deserialized.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Runtime.CompilerServices;

internal class ProcessingException3 : ApplicationException
{
    #region Constructors
    public ProcessingException3()
    {
    }

    public ProcessingException3(string message) : base(message)
    {
    }

    public ProcessingException3(string message, System.Exception inner) : base(message, inner)
    {
    }

    public ProcessingException3(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
    #endregion
}
