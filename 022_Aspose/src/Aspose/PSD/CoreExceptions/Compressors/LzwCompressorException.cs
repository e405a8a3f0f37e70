using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions.Compressors;

/// <summary>Represents LZW compressor exception.</summary>
[LabelAttribute3]
public class LzwCompressorException : CompressorException
{
  /// <summary>
  /// Initializes a new instance of the LzwCompressorException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  public LzwCompressorException(string message)
    : base(message)
  {
  }

  /// <summary>
  /// Initializes a new instance of the LzwCompressorException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public LzwCompressorException(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
