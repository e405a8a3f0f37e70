using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions;

/// <summary>Represents compressor exception.</summary>
[LabelAttribute3]
public class CompressorException : FrameworkException
{
  /// <summary>Initializes a new instance of the CompressorException class.</summary>
  /// <param name="message">Exception message</param>
  public CompressorException(string message)
    : base(message)
  {
  }

  /// <summary>
  /// Initializes a new instance of the CompressorException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public CompressorException(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
