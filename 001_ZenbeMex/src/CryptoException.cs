using System;

/// <summary>
/// Represents an application error with a message.
/// </summary>
internal sealed class CryptoException : ApplicationException {
  /// <summary>
  /// Constructs an instance with the specified message.
  /// </summary>
  /// <param name="message">Specifies given message.</param>
  internal CryptoException(string message) : base(message) { }
}
