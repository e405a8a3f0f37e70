/// <summary>
/// Fill wrapper that always passes BufferSize(8, null) to its base along with the given content.
/// </summary>
internal sealed class FixedSizeBuffer : TransformedFillBase
{
	public FixedSizeBuffer(bool hasSignerInfo, AttributeSource2 content)
		: base(hasSignerInfo, content, new BufferSize(8, null))
	{
	}
}
