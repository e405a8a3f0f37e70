/// <summary>
/// A mutable holder for a request trace id and a status string, both null until set.
/// </summary>
internal sealed class TraceInfo
{
    public string RequestTraceId
    {
        get { return requestTraceId; }
        set { requestTraceId = value; }
    }

    public string Status
    {
        get { return status; }
        set { status = value; }
    }
	
	private string requestTraceId;
	private string status;
}
