using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions.ImageFormats;

/// <summary>Represents jpeg 2000 image exception.</summary>
public class Jpeg2000Exception : ImageException
{
  /// <summary>
  /// Initializes a new instance of the Jpeg2000Exception class.
  /// </summary>
  /// <param name="message">Exception message</param>
  public Jpeg2000Exception(string message)
    : base(message)
  {
  }

  /// <summary>
  /// Initializes a new instance of the Jpeg2000Exception class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public Jpeg2000Exception(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
