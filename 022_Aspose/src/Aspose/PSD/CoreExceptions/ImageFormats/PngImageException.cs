using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions.ImageFormats;

/// <summary>Represents png image exception.</summary>
[LabelAttribute3]
public class PngImageException : ImageException
{
  /// <summary>
  /// Initializes a new instance of the PngImageException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  public PngImageException(string message)
    : base(message)
  {
  }

  /// <summary>
  /// Initializes a new instance of the PngImageException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public PngImageException(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
