using System;
using Aspose.PSD.ImageOptions;

#nullable disable
namespace Aspose.PSD.CoreExceptions.ImageFormats;

/// <summary>Represents tiff image exception.</summary>
[LabelAttribute3]
public class TiffImageException : ImageException
{
  private readonly TiffOptionsError optionsError;

  /// <summary>
  /// Initializes a new instance of the TiffImageException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  public TiffImageException(string message)
    : base(message)
  {
  }

  /// <summary>
  /// Initializes a new instance of the TiffImageException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="optionsError">The error in the TIFF options</param>
  public TiffImageException(string message, TiffOptionsError optionsError)
    : base(message)
  {
    this.optionsError = optionsError;
  }

  /// <summary>Gets the error in the TIFF options.</summary>
  public TiffOptionsError OptionsError
  {
    get { return this.optionsError; }
  }
}
