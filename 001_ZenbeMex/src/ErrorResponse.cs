/*
 * Holds an error's code, HTTP status and description as settable properties.
 */
using System.Net;

#pragma warning disable CS1591

internal sealed class ErrorResponse
{
    public ErrorResponse()
    {
    }

    public string Code { get; set; }

    public HttpStatusCode HttpStatusCode { get; set; }

    public string Description { get; set; }
}
