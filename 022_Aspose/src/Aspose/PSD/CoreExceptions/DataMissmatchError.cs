using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions;

/// <summary>Represents data missmatch error.</summary>
public class DataMissmatchError : Exception
{
  /// <summary>Initializes a new instance of the DataMissmatchError class.</summary>
  /// <param name="message">Exception message</param>
  public DataMissmatchError(string message)
    : base(message)
  {
  }
}
