/// <summary>
/// Holds an ArgumentList, which zip() returns, built from a value or a source stream. Wrap maps
/// null to null and returns an existing NodeWrapper as it is rather than nesting it.
/// </summary>
internal sealed class NodeWrapper : NodeBase2
{
	private readonly ArgumentList arguments;
	private NodeWrapper(ArgumentList arguments)
	{
		this.arguments = arguments;
	}
	public static NodeWrapper Wrap(object value)
	{
		if (value == null)
		{
			return null;
		}
		NodeWrapper wrapper = value as NodeWrapper;
		if (wrapper != (System.Object)null)
		{
			return wrapper;
		}
		return new NodeWrapper(ArgumentList.amml(value));
	}
	public static NodeWrapper WrapWithFlag(SourceStream source, bool flag)
	{
		return new NodeWrapper(ArgumentList.amml(source, flag));
	}
	public static NodeWrapper WrapWithMode(SourceStream source, bool mode)
	{
		return new NodeWrapper(ArgumentList.ammm(source, mode));
	}
	public override AsnObject zip()
	{
		return arguments;
	}
}
