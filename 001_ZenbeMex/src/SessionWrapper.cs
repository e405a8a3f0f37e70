/// <summary>
/// Stores a resource handle on a KeyContext built from the given random source and the fixed value
/// 256.
/// </summary>
internal sealed class SessionWrapper : KeyContext
{
	private ResourceHandle session;

	public SessionWrapper(RandomSource random, ResourceHandle session)
		: base(random, 256)
	{
		this.session = session;
	}

	public ResourceHandle GetSession()
	{
		return session;
	}
}
