/*
 * Exception that carries an API error code, an HTTP status and a description, filled either from
 * an ErrorResponse or from separate values.
 */
using System;
using System.Net;

/// <exclude/>
internal sealed class ApiException : Exception
{
    private string code;
    private HttpStatusCode httpStatusCode;
    private string description;

    public ApiException() : base()
    {
    }

    public ApiException(string message, ErrorResponse swaggerException) : base(message)
    {
        // A null ErrorResponse throws NullReferenceException here, before any property is set.
        Code = swaggerException.Code;
        HttpStatusCode = swaggerException.HttpStatusCode;
        Description = swaggerException.Description;
    }

    public ApiException(string message, string code, HttpStatusCode httpStatusCode, string content = null) : base(message)
    {
        Code = code;
        HttpStatusCode = httpStatusCode;
        // Non-empty content that contains a fixed marker string is kept as it is. Otherwise a
        // fixed prefix is put before it, and null content adds nothing after the prefix.
        Description = !string.IsNullOrEmpty(content) && content.Contains(StringTable.DecodeString(2109237202))
            ? content
            : StringTable.DecodeString(2109237189) + content;
    }

    public string Code
    {
        get => code;
        set => code = value;
    }

    public HttpStatusCode HttpStatusCode
    {
        get => httpStatusCode;
        set => httpStatusCode = value;
    }

    public string Description
    {
        get => description;
        set => description = value;
    }
}
