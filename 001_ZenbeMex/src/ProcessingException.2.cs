/*
 * Plain exception with the message and message-plus-inner-exception constructors.
 */
using System;

#nullable disable
internal sealed class ProcessingException : Exception
{
  public ProcessingException(string message)
    : base(message)
  {
  }

  public ProcessingException(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
