/*
 * Exception that carries an integer error code alongside its message; the code stays zero unless
 * the two-argument constructor or SetErrorCode sets it.
 */
using System;

internal sealed class CodedException2 : Exception
{
    private int errorCode;

    public CodedException2()
    {
    }

    public CodedException2(string message)
        : base(message)
    {
    }

    public CodedException2(int code, string message)
        : base(message)
    {
        errorCode = code;
    }

    public int GetErrorCode()
    {
        return errorCode;
    }

    public void SetErrorCode(int code)
    {
        errorCode = code;
    }
}
