using System;

/// <summary>
/// Carries a numeric error code beside the message; the code can change after construction.
/// </summary>
internal sealed class ParseFailureException : ApplicationException
{
    private int myErrorCode;

    public ParseFailureException(int errorCode, string message)
        : base(message)
    {
        myErrorCode = errorCode;
    }

    /// <summary>
    /// Gets the error code.
    /// </summary>
    /// <returns>Returns the error code.</returns>
    public int GetErrorCode()
    {
        return myErrorCode;
    }

    /// <summary>
    /// Changes only the code; the message stays as built.
    /// </summary>
    public void SetErrorCode(int value)
    {
        myErrorCode = value;
    }
}
