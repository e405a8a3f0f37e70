/// <summary>
/// PrintSession consumer whose Apply does nothing to the session.
/// </summary>
internal sealed class NakHandler : IConsumer<PrintSession> {
	public NakHandler()
	{
	}

	public void Apply(PrintSession session)
	{
	}
}
