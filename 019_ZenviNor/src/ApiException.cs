/// <summary>
/// Exception carrying an API error code, an HTTP status code and a description alongside the
/// message. The first constructor copies all three values unchanged from an ErrorInfo. The second
/// takes them one by one and normalizes the description, and the three properties are plain
/// read/write accessors over their backing fields.
/// </summary>
internal sealed class ApiException : System.Exception
{
    private string code;

    private System.Net.HttpStatusCode httpStatusCode;

    private string description;

    public ApiException(string message, ErrorInfo error) : base(message)
    {
        this.Code = error.Code;
        this.HttpStatusCode = error.HttpStatusCode;
        this.Description = error.Description;
    }

    public ApiException(string message, string code, System.Net.HttpStatusCode httpStatusCode, string description = null) : base(message)
    {
        this.Code = code;
        this.HttpStatusCode = httpStatusCode;
        // A description containing "/errors/" is kept as a full reference; anything else,
        // including null or empty, is appended to a fixed documentation base address, so null
        // yields the bare base.
        bool isFullReference = !string.IsNullOrEmpty(description) && description.Contains("/errors/");
        if (isFullReference)
        {
            this.Description = description;
        }
        else
        {
            this.Description = "https://docs.vendor.example/imaging/net/errors/" + description;
        }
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

    public System.Net.HttpStatusCode HttpStatusCode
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
