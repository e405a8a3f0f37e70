/*
 * Carries an error code, an HTTP status code and a description along with the exception message.
 * One constructor copies all three from an ErrorDetails instance; the other takes them as
 * arguments and adjusts the description before storing it.
 */
using System;
using System.Net;

/// <summary>
/// Http Exception
/// </summary>
internal sealed class ApiException : Exception
{
    private string code;

    private HttpStatusCode httpStatusCode;

    private string description;
    /// <summary>
    /// Leaves the code and description null and the status code at its default of zero.
    /// </summary>
    public ApiException()
    {

    }

    public ApiException(string message, ErrorDetails exception) : base(message)
    {
        Code = exception.Code;
        HttpStatusCode = exception.HttpStatusCode;
        Description = exception.Description;
    }

    public ApiException(string message, string code, HttpStatusCode httpStatusCode, string description = null)
        : base(message)
    {
        Code = code;
        HttpStatusCode = httpStatusCode;
        // A non-empty description that contains the first StringTable text is stored unchanged;
        // anything else, null or empty included, gets the second StringTable text put in front of
        // it.
        Description = !string.IsNullOrEmpty(description) && description.Contains(StringTable.GetString(1523553938)) ? description : StringTable.GetString(1523553931) + description;
    }

    public string Code
    {
        get
        {
            return this.code;
        }

        set
        {
            this.code = value;
        }
    }

    public HttpStatusCode HttpStatusCode
    {
        get
        {
            return this.httpStatusCode;
        }

        set
        {
            this.httpStatusCode = value;
        }
    }

    public string Description
    {
        get
        {
            return this.description;
        }

        set
        {
            this.description = value;
        }
    }
}
