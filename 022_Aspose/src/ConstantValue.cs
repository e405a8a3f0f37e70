/// <summary>
/// Shared constant nodes for null and undefined; the private constructor leaves the two static
/// instances as the only ones.
/// </summary>
internal sealed class ConstantValue : NodeBase
{
	public static readonly NodeBase Null = new ConstantValue(ValueKind2.Null);
	public static readonly NodeBase Undefined = new ConstantValue(ValueKind2.Undefined);

	private readonly ValueKind2 kind;

	private ConstantValue(ValueKind2 kind)
	{
		this.kind = kind;
	}

	public override ValueKind2 BuildResult()
	{
		return this.kind;
	}
}
