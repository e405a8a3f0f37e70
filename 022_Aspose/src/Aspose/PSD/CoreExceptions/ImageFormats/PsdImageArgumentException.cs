using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions.ImageFormats;

/// <summary>Represents psd image argument exception.</summary>
[LabelAttribute3]
public class PsdImageArgumentException : PsdImageException
{
  /// <summary>
  /// Initializes a new instance of the PsdImageArgumentException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  public PsdImageArgumentException(string message)
    : base(message)
  {
  }

  /// <summary>
  /// Initializes a new instance of the PsdImageArgumentException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public PsdImageArgumentException(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
