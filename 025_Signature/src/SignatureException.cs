/*
 * Exception type with a default constructor and a message-only constructor.
 */
using System;

internal class SignatureException : Exception
{
  public SignatureException()
  {
  }

  public SignatureException(string a)
    : base(a)
  {
  }
}
