using System.Net;

/// <summary>
/// Http response error.
/// </summary>
internal sealed class ApiErrorInfo
{
    /// <summary>
    /// Error code.
    /// </summary>
    public string Code { get; set; }

    /// <summary>
    /// Status code.
    /// </summary>
    public HttpStatusCode HttpStatusCode { get; set; }

    /// <summary>
    /// Error description.
    /// </summary>
    public string Description { get; set; }
}
