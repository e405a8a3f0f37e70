/// <summary>
/// Plain data holder for two strings, a request trace id and a status, exposed as read-write
/// properties with no checks on their values.
/// </summary>
internal sealed class TraceStatusInfo
{
    private string requestTraceId;
    private string status;

    public string RequestTraceId
    {
      get
      {
        return this.requestTraceId;
      }
      set
      {
        this.requestTraceId = value;
      }
    }

    public string Status
    {
      get
      {
        return this.status;
      }
      set
      {
        this.status = value;
      }
    }
}
