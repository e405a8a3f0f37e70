using System;

#nullable disable
namespace Aspose.PSD.CoreExceptions;

/// <summary>Represents limit memory exception.</summary>
[LabelAttribute3]
public class LimitMemoryException : OutOfMemoryException
{
  /// <summary>
  /// Defaults to 1 so the two constructors that take no factor, and any caller reading
  /// ReduceMemoryFactor from them, get 1 rather than 0.
  /// </summary>
  private long reduceMemoryFactor = 1;

  /// <summary>
  /// Initializes a new instance of the LimitMemoryException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  public LimitMemoryException(string message)
    : base(message)
  {
  }

  /// <summary>
  /// Initializes a new instance of the LimitMemoryException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  public LimitMemoryException(string message, Exception innerException)
    : base(message, innerException)
  {
  }

  /// <summary>
  /// Initializes a new instance of the LimitMemoryException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="reduceMemoryFactor">Memory amount to reduce</param>
  public LimitMemoryException(string message, long reduceMemoryFactor)
    : base(message)
  {
    this.reduceMemoryFactor = reduceMemoryFactor;
  }

  /// <summary>
  /// Initializes a new instance of the LimitMemoryException class.
  /// </summary>
  /// <param name="message">Exception message</param>
  /// <param name="innerException">Inner exception</param>
  /// <param name="reduceMemoryFactor">Memory amount to reduce</param>
  public LimitMemoryException(string message, Exception innerException, int reduceMemoryFactor)
    : base(message, innerException)
  {
    // The int argument widens to long here, so this overload cannot carry a factor beyond the int
    // range; use the long overload for larger values.
    this.reduceMemoryFactor = reduceMemoryFactor;
  }

  /// <summary>Gets or sets the memory amount to reduce.</summary>
  public long ReduceMemoryFactor
  {
    get => this.reduceMemoryFactor;
    // The setter lets a catcher change the factor after the throw, and nothing checks the value.
    set => this.reduceMemoryFactor = value;
  }
}
