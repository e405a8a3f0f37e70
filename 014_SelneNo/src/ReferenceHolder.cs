/// <summary>
/// Wraps one ArgbColor fixed at construction; only its getter is public.
/// </summary>
[Label]
internal sealed class ReferenceHolder
{
	private ArgbColor wrapped;

	public ReferenceHolder(ArgbColor value)
	{
		SetWrapped(value);
	}

	public ArgbColor GetWrapped()
	{
		return wrapped;
	}

	private void SetWrapped(ArgbColor value)
	{
		wrapped = value;
	}
}
