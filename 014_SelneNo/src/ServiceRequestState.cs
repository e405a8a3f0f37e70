/// <summary>
/// Mutable holder for a request trace id and a status string, both plain properties with no checks.
/// </summary>
internal sealed class ServiceRequestState
{
    private string requestTraceId;
    private string status;

    public string RequestTraceId
    {
        get { return this.requestTraceId; }
        set { this.requestTraceId = value; }
    }

    public string Status
    {
        get { return this.status; }
        set { this.status = value; }
    }
}
