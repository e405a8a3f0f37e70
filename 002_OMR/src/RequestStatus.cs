/// <summary>
/// Holds a request's trace identifier and its status as plain text.
/// </summary>
internal sealed class RequestStatus
{
    public string RequestTraceId { get; set; }

    public string Status { get; set; }
}
