/// <summary>
/// Base for FBX value nodes. GetTypedValue casts the node to ValueBase2&lt;T&gt; and throws
/// InvalidCastException when T does not match.
/// </summary>
internal abstract class ValueNode2 : IFlaggedWriter
{
	public abstract void Write(FbxAsciiWriter p0, bool p1);

	public T GetTypedValue<T>()
	{
		return ((ValueBase2<T>)this).Value;
	}
}
