using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions.Compressors;

/// <summary>Represents Deflate compressor exception.</summary>
[LabelAttribute3]
public class DeflateCompressorException : CompressorException
{
  /// <summary>
  /// Initializes a new instance of the DeflateCompressorException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  public DeflateCompressorException(string message)
    : base(message)
  {
  }

  /// <summary>
  /// Initializes a new instance of the DeflateCompressorException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public DeflateCompressorException(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
