/*
 * Exception type derived from DataFormatException that offers the four standard constructors, each
 * passing its arguments unchanged to the base.
 */
using System;
using System.Runtime.Serialization;

internal sealed class CacheException2 : DataFormatException
{
  public CacheException2()
  {
  }

  public CacheException2(string message) : base(message)
  {
  }

  public CacheException2(string message, Exception innerException) : base(message, innerException)
  {
  }

  public CacheException2(SerializationInfo info, StreamingContext context) : base(info, context)
  {
  }
}
