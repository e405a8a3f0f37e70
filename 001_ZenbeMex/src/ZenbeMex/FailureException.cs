/*
 * A plain exception type whose three constructors pass the message and inner exception straight to
 * Exception, adding no state of its own.
 */
using System;

#nullable disable
namespace ZenbeMex
{
  internal class FailureException : Exception
  {
    public FailureException()
    {
    }

    public FailureException(string message)
      : base(message)
    {
    }

    public FailureException(string message, Exception inner)
      : base(message, inner)
    {
    }
  }
}
