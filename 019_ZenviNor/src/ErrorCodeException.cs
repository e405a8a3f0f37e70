/*
 * Exception that carries a 16-bit error code, optionally with a message, readable through
 * GetErrorCode.
 */
using System;

internal sealed class ErrorCodeException : Exception
{
    private ushort errorCode;
    public ErrorCodeException(ushort code)
    {
        this.errorCode = code;
    }

    public ErrorCodeException(ushort code, string message) : base(message)
    {
        this.errorCode = code;
    }

    public ushort GetErrorCode()
    {
        return errorCode;
    }
}
