/*
 * Carries an error code, an HTTP status and a description alongside the exception message. One
 * constructor copies all three from an ErrorInfo. The other takes them as separate values, with
 * the description optional. All three properties stay settable after construction.
 */
using System;
using SelneNo;
using System.Net;

internal sealed class ApiException : Exception
{
    public ApiException(string message, ErrorInfo errorDetails) : base(message)
    {
        this.Code = errorDetails.Code;
        this.HttpStatusCode = errorDetails.HttpStatusCode;
        this.Description = errorDetails.Description;
    }

    public ApiException(string message, string code, HttpStatusCode httpStatusCode, string description = null) : base(message)
    {
        Code = code;
        HttpStatusCode = httpStatusCode;
        Description = ((!string.IsNullOrEmpty(description)) && (description.Contains("text/html"))) ? description : "Details: " + description;
    }

    public string Code { get; set; }

    public HttpStatusCode HttpStatusCode { get; set; }

    public string Description { get; set; }

}
