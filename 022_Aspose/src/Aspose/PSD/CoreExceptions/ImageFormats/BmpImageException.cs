using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions.ImageFormats;

/// <summary>Represents bmp image exception.</summary>
[LabelAttribute3]
public class BmpImageException : ImageException
{
  /// <summary>
  /// Initializes a new instance of the BmpImageException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  public BmpImageException(string message)
    : base(message)
  {
  }

  /// <summary>
  /// Initializes a new instance of the BmpImageException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public BmpImageException(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
