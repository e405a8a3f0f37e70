/*
 * Exception for field errors with the standard constructors; the protected one rebuilds an
 * instance from SerializationInfo when it is deserialized.
 */
using ZenbeMex.Fonts;
using System;
using System.Runtime.Serialization;
[Serializable]
internal sealed class FieldException : Exception
{
public FieldException()
{
}
public FieldException(string message) : base(message)
{
}
public FieldException(string message, Exception innerException) : base(message, innerException)
{
}
protected FieldException(SerializationInfo info, StreamingContext context) : base(info, context)
{
}
}
