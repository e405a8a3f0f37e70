using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions.Compressors;

/// <summary>Represents RLE compressor exception.</summary>
[LabelAttribute3]
public class RleCompressorException : CompressorException
{
  /// <summary>
  /// Initializes a new instance of the RleCompressorException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  public RleCompressorException(string message)
    : base(message)
  {
  }

  /// <summary>
  /// Initializes a new instance of the RleCompressorException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public RleCompressorException(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
