using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions;

/// <summary>Represents operation interrupted exception.</summary>
public class OperationInterruptedException : FrameworkException
{
  /// <summary>
  /// Initializes a new instance of the OperationInterruptedException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  public OperationInterruptedException(string message)
    : base(message)
  {
  }

  /// <summary>
  /// Initializes a new instance of the OperationInterruptedException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public OperationInterruptedException(string message, Exception innerException)
    : base(message, innerException)
  {
  }
}
