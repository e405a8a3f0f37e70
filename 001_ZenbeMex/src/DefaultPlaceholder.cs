/// <summary>
/// Named format built from a fixed placeholder string, false flag, null, and an empty array.
/// </summary>
internal sealed class DefaultPlaceholder : NamedFormat
{
	internal DefaultPlaceholder() : base("{usKnyWld}", false, null, ArrayBuilder.Empty)
	{
	}
}
