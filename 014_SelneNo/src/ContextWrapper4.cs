/// <summary>
/// Wraps a ComputedStyle for StyleResolverBase; only the static Create builds instances.
/// </summary>
internal sealed class ContextWrapper4 : StyleResolverBase
{
	private ContextWrapper4(ComputedStyle @object)
		: base(@object)
	{
	}

	internal static ContextWrapper4 Create(ComputedStyle @object)
	{
		return new ContextWrapper4(@object);
	}
}
