using System;

/// <summary>
/// Defines exception with an error code
/// </summary>
internal sealed class ErrorCodeException : Exception
{
    /// <summary>
    /// Stays 0 when the exception is built without an error code.
    /// </summary>
    private int _errorCode;

    /// <summary>
    /// Creates instance of ErrorCodeException
    /// </summary>
    public ErrorCodeException() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorCodeException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    public ErrorCodeException(string message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorCodeException"/> class.
    /// </summary>
    /// <param name="errorCode">The error code.</param>
    /// <param name="message">The message.</param>
    public ErrorCodeException(int errorCode, string message)
        : base(message)
    {
        _errorCode = errorCode;
    }

    /// <summary>
    /// Gets the error code.
    /// </summary>
    /// <returns>The error code</returns>
    public int ErrorCode()
    {
        return _errorCode;
    }

    /// <summary>
    /// Sets the error code.
    /// </summary>
    /// <param name="value">The error code value.</param>
    public void ErrorCode(int value)
    {
        _errorCode = value;
    }
}
