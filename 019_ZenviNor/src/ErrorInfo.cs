/*
 * Mutable holder that pairs an error code and description with the HTTP status code to report; the
 * properties do no checking, so any value, null included, is stored as given.
 */
using System.Net;

internal sealed class ErrorInfo
{
    private string _code;
    private HttpStatusCode _httpStatusCode;
    private string _description;

    public string Code
    {
        get
        {
            return _code;
        }

        set => _code = value;
    }

    public HttpStatusCode HttpStatusCode
    {
        get
        {
            return _httpStatusCode;
        }

        set => _httpStatusCode = value;
    }

    public string Description
    {
        get
        {
            return _description;
        }

        set => _description = value;
    }
}
