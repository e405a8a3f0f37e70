using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions;

/// <summary>Represents image base exception.</summary>
[LabelAttribute3]
public class ImageException : Exception
{
  /// <summary>Initializes a new instance of the ImageException class.</summary>
  /// <param name="message">Exception message</param>
  public ImageException(string message)
    : base(message)
  {
  }

  /// <summary>Initializes a new instance of the ImageException class.</summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public ImageException(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
