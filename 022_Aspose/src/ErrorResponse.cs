/// <summary>
/// Plain holder for an error reply: a code string, an HTTP status and a description, each read and
/// written with no checks.
/// </summary>
internal sealed class ErrorResponse
{
    private string code;
    /// <summary>
    /// Typed as the standard HttpStatusCode enum, so while unset it is 0, which names no defined
    /// status.
    /// </summary>
    private System.Net.HttpStatusCode httpStatusCode;
    private string description;
    public ErrorResponse()
    {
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

    public System.Net.HttpStatusCode HttpStatusCode
    {
        get
        {
            return httpStatusCode;
        }

        set
        {
            httpStatusCode = value;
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
