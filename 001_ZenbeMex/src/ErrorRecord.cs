/*
 * Pairs a message with the exception behind it and carries a mutable handled flag, which starts
 * false, so a consumer can mark the error as dealt with.
 */
using System;

internal sealed class ErrorRecord
{
  private readonly string message;
  private readonly System.Exception exception;
  private bool handled;

  internal ErrorRecord(string message, System.Exception ex)
  {
    this.exception = ex;
    this.message = message;
  }

  public System.Exception GetException()
  {
    return this.exception;
  }

  public string GetMessage()
  {
    return this.message;
  }

  public bool IsHandled()
  {
    return this.handled;
  }

  public void SetHandled(bool value)
  {
    this.handled = value;
  }
}
