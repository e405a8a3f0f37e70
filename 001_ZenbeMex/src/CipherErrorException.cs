/*
 * Exception that pairs a CipherErrorCode with its message; callers read the code back through
 * GetErrorCode.
 */
using System;

/// <summary>
/// Exception that carries a cipher error code.
/// </summary>
internal sealed class CipherErrorException : Exception
{
    public CipherErrorException() {}

    /// <summary>
    /// The message joins a fixed string, the code's numeric value, another fixed string and the
    /// enum member's name.
    /// </summary>
    public CipherErrorException(CipherErrorCode code) : base(StringTable.GetString(1246021978) +
                                                             (int) code +
                                                             StringTable.GetString(1247207937) +
                                                             code)
    {
        errorCode = code;
    }

    public CipherErrorException(CipherErrorCode code, string message) : base(message)
    {
        errorCode = code;
    }

    /// <summary>
    /// The raw int is cast without checks, so values outside the enum's defined members are stored
    /// as is.
    /// </summary>
    internal CipherErrorException(int code, string message) : base(message)
    {
        errorCode = (CipherErrorCode) code;
    }

    public CipherErrorCode GetErrorCode() => errorCode;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CipherErrorCode errorCode;
}
