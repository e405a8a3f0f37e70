using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions.ImageFormats;

/// <summary>Represents psd image exception.</summary>
[LabelAttribute3]
public class PsdImageException : ImageException
{
  /// <summary>
  /// Initializes a new instance of the PsdImageException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  public PsdImageException(string message)
    : base(message)
  {
  }

  /// <summary>
  /// Initializes a new instance of the PsdImageException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public PsdImageException(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
