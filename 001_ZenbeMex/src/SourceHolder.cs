/// <summary>
/// Keeps the ood passed at construction in a read-only field.
/// </summary>
internal sealed class SourceHolder
{
	internal SourceHolder(ood source)
	{
		this.source = source;
	}

	private readonly ood source;
}
