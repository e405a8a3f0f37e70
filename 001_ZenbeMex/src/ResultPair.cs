/// <summary>
/// Holds a shape wrap together with its request information.
/// </summary>
internal sealed class ResultPair
{
	private readonly ShapeWrap mWrap;
	private readonly RequestInfo mRequest;

	/// <summary>
	/// Both parts are set at construction and never replaced.
	/// </summary>
	internal ResultPair(ShapeWrap wrap, RequestInfo request)
	{
		mWrap = wrap;
		mRequest = request;
	}

	internal ShapeWrap GetFirst()
	{
		return mWrap;
	}

	internal RequestInfo GetSecond()
	{
		return mRequest;
	}
}
