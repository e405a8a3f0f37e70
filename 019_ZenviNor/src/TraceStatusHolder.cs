/// <summary>
/// Mutable holder for a request trace id and a status string. Both properties store and return the
/// value unchanged, and both start as null.
/// </summary>
internal sealed class TraceStatusHolder
{
    private string requestTraceId;
    private string status;

    public string RequestTraceId
    {
        get
        {
            return requestTraceId;
        }
        set
        {
            requestTraceId = value;
        }
    }

    public string Status
    {
        get
        {
            return status;
        }
        set
        {
            status = value;
        }
    }
}
