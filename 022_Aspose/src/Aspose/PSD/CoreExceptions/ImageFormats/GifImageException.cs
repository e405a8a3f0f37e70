using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions.ImageFormats;

/// <summary>Represents gif image exception.</summary>
[LabelAttribute3]
public class GifImageException : ImageException
{
  /// <summary>
  /// Initializes a new instance of the GifImageException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  public GifImageException(string message)
    : base(message)
  {
  }

  /// <summary>
  /// Initializes a new instance of the GifImageException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public GifImageException(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
