/// <summary>
/// Holds a request trace ID and a status string as plain get-and-set properties with no checks.
/// </summary>
internal sealed class TraceStatusInfo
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
