using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions.ImageFormats;

/// <summary>Represents jpeg image exception.</summary>
public class JpegException : ImageException
{
  /// <summary>Initializes a new instance of the JpegException class.</summary>
  /// <param name="message">Exception message</param>
  public JpegException(string message)
    : base(message)
  {
  }

  /// <summary>Initializes a new instance of the JpegException class.</summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public JpegException(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
