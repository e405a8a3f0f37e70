using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions;

/// <summary>Represents index out of range exception.</summary>
[LabelAttribute3]
public class IndexOutOFRangeException : Exception
{
  /// <summary>
  /// Initializes a new instance of the IndexOutOFRangeException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  public IndexOutOFRangeException(string message)
    : base(message)
  {
  }

  /// <summary>
  /// Initializes a new instance of the IndexOutOFRangeException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public IndexOutOFRangeException(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
