/// <summary>
/// Wraps a ScopeToken as a node. FromObject returns null for null and returns an existing wrapper
/// unchanged; any other object gets a token built by ScopeToken. The stream factories choose plain
/// or encoded token construction, and ToNative defers to the token.
/// </summary>
internal sealed class ObjectWrapper3 : NodeBase2
{
	private readonly ScopeToken token;
	private ObjectWrapper3(ScopeToken d)
	{
		this.token = d;
	}
	public ObjectWrapper3(string d)
	{
		this.token = new ScopeToken(d);
	}
	public static ObjectWrapper3 FromObject(object d)
	{
		if (d == null)
		{
			return null;
		}
		ObjectWrapper3 e = d as ObjectWrapper3;
		if (e != null)
		{
			return e;
		}
		return new ObjectWrapper3(ScopeToken.GetInstance(d));
	}
	public static ObjectWrapper3 FromStream(SourceStream d, bool e)
	{
		return new ObjectWrapper3(ScopeToken.GetInstance(d, e));
	}
	public static ObjectWrapper3 FromStreamEncoded(SourceStream d, bool e)
	{
		return new ObjectWrapper3(ScopeToken.GetEncodedInstance(d, e));
	}
	public ScopeToken GetHandle()
	{
		return this.token;
	}
	public override AsnObject ToNative()
	{
		return this.token.ToNative();
	}
}
