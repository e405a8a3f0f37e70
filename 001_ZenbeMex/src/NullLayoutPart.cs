/// <summary>
/// Wrapper whose GetLayoutKind always returns default(FormatKind), the enum's zero value.
/// </summary>
internal sealed class NullLayoutPart : ChildNodeWrapper
{
	internal override FormatKind GetLayoutKind()
	{
		return default(FormatKind);
	}
}
