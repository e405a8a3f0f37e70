using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions;

/// <summary>Represents framework exception.</summary>
[LabelAttribute3]
public class FrameworkException : Exception
{
  /// <summary>Initializes a new instance of the FrameworkException class.</summary>
  /// <param name="message">Exception message</param>
  public FrameworkException(string message)
    : base(message)
  {
  }

  /// <summary>Initializes a new instance of the FrameworkException class.</summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public FrameworkException(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
