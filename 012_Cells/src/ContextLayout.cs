/// <summary>
/// Builds a BitLayout from a random source and an index taken from the context, which GetSource
/// returns.
/// </summary>
internal sealed class ContextLayout : BitLayout
{
	private readonly ContextInfo context;

	public ContextLayout(RandomSource3 random, ContextInfo context) : base(random, GetSourceIndex(context))
	{
		this.context = context;
	}

	public ContextInfo GetSource()
	{
		return context;
	}

	/// <summary>
	/// A zero lgq() falls back to lgo().anwa().
	/// </summary>
	internal static int GetSourceIndex(ContextInfo context)
	{
		if (context.lgq() != 0)
		{
			return context.lgq();
		}
		return context.lgo().anwa();
	}
}
