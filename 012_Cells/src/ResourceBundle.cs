/// <summary>
/// Carries a context, settings and byte payload fixed at construction; the getters return the
/// stored array itself, so edits through it are seen by every holder.
/// </summary>
internal sealed class ResourceBundle
{
	protected readonly LookupPair Context;

	protected readonly BigNumber2 Settings;

	protected readonly byte[] Payload;

	public ResourceBundle(LookupPair context, BigNumber2 settings, byte[] payload)
	{
		Context = context;
		Settings = settings;
		Payload = payload;
	}

	public LookupPair GetContext()
	{
		return Context;
	}

	public byte[] GetPayload()
	{
		return Payload;
	}

	public BigNumber2 GetSettings()
	{
		return Settings;
	}
}
