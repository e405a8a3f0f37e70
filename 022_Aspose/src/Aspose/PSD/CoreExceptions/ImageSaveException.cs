using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions;

/// <summary>Represents image save exception.</summary>
[LabelAttribute3]
public class ImageSaveException : ImageException
{
  /// <summary>
  /// Initializes a new instance of the ImageSaveException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  public ImageSaveException(string message)
    : base(message)
  {
  }

  /// <summary>
  /// Initializes a new instance of the ImageSaveException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public ImageSaveException(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
