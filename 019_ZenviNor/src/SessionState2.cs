internal sealed partial class SessionState2 : TypedWrapper
{
	private RequestInfo requestInfo;

	private ResultSink resultSink;

	private WeightedOwner connection;

	/// <summary>
	/// IsIdle, IsReading and IsDone each compare this field to one value, so at most one of them is
	/// true.
	/// </summary>
	private FetchState state;

	/// <summary>
	/// Factory method that wraps the given value in a new instance.
	/// </summary>
	internal static SessionState2 Create(CodedValue value)
	{
		return new SessionState2(value);
	}

	public WeightedOwner GetConnection()
	{
		return connection;
	}

	public ResultSink GetResultSink()
	{
		return resultSink;
	}

	public RequestInfo GetRequestInfo()
	{
		return requestInfo;
	}

	public bool IsIdle()
	{
		return state == FetchState.Idle;
	}

	public bool IsReading()
	{
		return state == FetchState.Reading;
	}

	public bool IsDone()
	{
		return state == FetchState.Done;
	}
}
