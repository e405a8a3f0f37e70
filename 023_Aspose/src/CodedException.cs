using System;


/// <summary>
/// Represents an exception that carries an error code.
/// </summary>
internal sealed class CodedException : Exception
{
  /// <summary>
  /// The error code.
  /// </summary>
  private int errorCode;

  /// <summary>
  /// Initializes a new instance of the <see cref="CodedException" /> class with the specified
  /// error code.
  /// </summary>
  /// <param name="message">
  /// A message that describes the error.
  /// </param>
  /// <param name="status">
  /// The error code.
  /// </param>
  internal CodedException(string message, int status) : base(message)
  {
    this.SetErrorCode(status);
  }

  /// <summary>
  /// Gets a message that describes the current <see cref="CodedException" />.
  /// </summary>
  /// <returns>
  /// A message that describes the current exception.
  /// </returns>
  public override string Message
  {
    get
    {
      // The reported code is one more than the stored value, so a stored 0 shows as 1.
      return string.Format(ResourceStrings.GetString(-1405627737), base.Message, this.ErrorCode() + 1);
    }
  }

  /// <summary>
  /// Gets the error code.
  /// </summary>
  /// <returns>
  /// The error code.
  /// </returns>
  internal int ErrorCode()
  {
    return errorCode;
  }

  /// <summary>
  /// Sets the error code.
  /// </summary>
  /// <param name="value">
  /// The error code.
  /// </param>
  internal void SetErrorCode(int value)
  {
    errorCode = value;
  }
}
