/// <summary>
/// Carries a PrimaryPayload and a DataReadCallback for later use; the setters store values as
/// given, without checks, and the getters return them.
/// </summary>
internal sealed class ProcessingContext
{
	private PrimaryPayload primaryPayload;

	private DataReadCallback secondaryPayload;

	public PrimaryPayload GetPrimaryPayload()
	{
		return primaryPayload;
	}

	public void SetPrimaryPayload(PrimaryPayload value)
	{
		primaryPayload = value;
	}

	public DataReadCallback GetSecondaryPayload()
	{
		return secondaryPayload;
	}

	public void SetSecondaryPayload(DataReadCallback value)
	{
		secondaryPayload = value;
	}
}
