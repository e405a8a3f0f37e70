using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions;

/// <summary>Represents rate-distortion optimization error.</summary>
public class RdOptimizationError : Exception
{
  /// <summary>Initializes a new instance of the RdOptimizationError class.</summary>
  /// <param name="message">Exception message</param>
  public RdOptimizationError(string message)
    : base(message)
  {
  }
}
