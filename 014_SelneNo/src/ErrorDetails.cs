/// <summary>
/// Describes an error with its code, HTTP status and description.
/// </summary>
internal sealed class ErrorDetails
{
    public ErrorDetails()
    {
    }

    public string Code { get; set; }

    public System.Net.HttpStatusCode HttpStatusCode { get; set; }

    public string Description { get; set; }
}
