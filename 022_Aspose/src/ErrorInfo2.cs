/// <summary>
/// Mutable error record that pairs a code string, an HTTP status code and a description; each
/// property reads or writes its field directly, without validation.
/// </summary>
internal sealed class ErrorInfo2
{
    private string code;

    private System.Net.HttpStatusCode httpStatusCode;

    private string description;

    public ErrorInfo2()
    {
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

    /// <summary>
    /// Until it is set, this holds 0, which is not a named HttpStatusCode value.
    /// </summary>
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
