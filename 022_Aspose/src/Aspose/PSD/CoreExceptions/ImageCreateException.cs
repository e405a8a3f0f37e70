using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions;

/// <summary>Represents image create exception.</summary>
[LabelAttribute3]
public class ImageCreateException : ImageException
{
  /// <summary>
  /// Initializes a new instance of the ImageCreateException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  public ImageCreateException(string message)
    : base(message)
  {
  }

  /// <summary>
  /// Initializes a new instance of the ImageCreateException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public ImageCreateException(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
