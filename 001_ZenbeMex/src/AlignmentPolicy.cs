/// <summary>
/// Each instance gets its own new Vector4Mapper built with 8 and null.
/// </summary>
internal sealed class AlignmentPolicy : CachePolicyBase
{
	public AlignmentPolicy(bool enabled, OperationContext context)
		: base(enabled, context, new Vector4Mapper(8, null))
	{
	}
}
