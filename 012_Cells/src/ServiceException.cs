/*
 * Exception that carries an error code, an HTTP status and a description, taken either from an
 * ErrorInfo or from separate arguments.
 */
using System;
using System.Diagnostics;
using System.Net;

internal sealed class ServiceException : Exception
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string code;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HttpStatusCode statusCode;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string description;

    public ServiceException(string message, ErrorInfo error)
        : base(message)
    {
        // error must not be null; its three values are copied through the property setters.
        Code = error.Code;
        HttpStatusCode = error.HttpStatusCode;
        Description = error.Description;
    }

    public ServiceException(string message, string errorCode, HttpStatusCode status, string details = null)
        : base(message)
    {
        Code = errorCode;
        HttpStatusCode = status;
        // details is kept as given when it contains a pooled marker string; otherwise a pooled
        // prefix is prepended, so null or empty details leave just the prefix.
        Description = ((!string.IsNullOrEmpty(details) && details.Contains(StringPool.Lookup(-188226525))) ? details : (StringPool.Lookup(-188226504) + details));
    }

    public string Code
    {
        get
        {
            return code;
        }
        set
        {
            code = value;
        }
    }

    public HttpStatusCode HttpStatusCode
    {
        get
        {
            return statusCode;
        }
        set
        {
            statusCode = value;
        }
    }

    public string Description
    {
        get
        {
            return description;
        }
        set
        {
            description = value;
        }
    }
}
