using System;

/// <summary>
/// Api exception
/// </summary>
internal sealed class ApiException : ApplicationException
{
    private int _errorCode;

    /// <summary>
    /// The status is the HTTP code, or 401 for failed header and signature checks.
    /// </summary>
    public ApiException(int status, string err) : base(err)
    {
        _errorCode = status;
    }

    /// <summary>
    /// Gets error code
    /// </summary>
    public int GetStatusCode()
    {
        return _errorCode;
    }

    /// <summary>
    /// Sets error code
    /// </summary>
    public void SetStatusCode(int value)
    {
        _errorCode = value;
    }
}
