/*
 * Exception subclass with no members of its own; its four constructors pass straight to
 * Exception's default, message, message-and-inner and serialization constructors.
 */
using System;
using System.Runtime.Serialization;

#nullable disable
internal class DocumentProcessingException : Exception
{
  public DocumentProcessingException()
  {
  }

  public DocumentProcessingException(string message)
    : base(message)
  {
  }

  public DocumentProcessingException(string message, Exception innerException)
    : base(message, innerException)
  {
  }

  protected DocumentProcessingException(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }
}
