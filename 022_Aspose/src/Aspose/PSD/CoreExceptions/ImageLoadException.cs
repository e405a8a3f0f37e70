using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions;

/// <summary>Represents image load exception.</summary>
[LabelAttribute3]
public class ImageLoadException : ImageException
{
  /// <summary>
  /// Initializes a new instance of the ImageLoadException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  public ImageLoadException(string message)
    : base(message)
  {
  }

  /// <summary>
  /// Initializes a new instance of the ImageLoadException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public ImageLoadException(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
