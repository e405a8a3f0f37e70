/*
 * A Json.NET exception that can also carry a JSON path plus line number and position, read through
 * getter methods. Only the internal five-argument constructor stores them; every other
 * constructor, the serialization one included, leaves the path null and both numbers zero.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

[Serializable]
internal sealed class JsonLocationException : JsonException
{
  private readonly string path;
  private readonly int lineNumber;
  private readonly int linePosition;

  public JsonLocationException()
  {
  }

  public JsonLocationException(string message)
    : base(message)
  {
  }

  public JsonLocationException(string message, Exception innerException)
    : base(message, innerException)
  {
  }

  public JsonLocationException(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }

  internal JsonLocationException(string message, Exception innerException, string path, int lineNumber, int linePosition)
    : base(message, innerException)
  {
    this.path = path;
    this.lineNumber = lineNumber;
    this.linePosition = linePosition;
  }

  public int LineNumber() => this.lineNumber;

  public int LinePosition() => this.linePosition;

  public string Path() => this.path;
}
