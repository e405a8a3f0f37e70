/// <summary>
/// Wraps an AlgorithmIdentifier2, passed in directly or parsed from bytes with FromObject, and
/// exposes its algorithm and parameters. HasTrailer is true when the identifier's extra data is
/// non-null.
/// </summary>
internal sealed class KeyAlgorithmInfo
{
	private readonly AlgorithmIdentifier2 identifier;

	public KeyAlgorithmInfo(AlgorithmIdentifier2 identifier)
	{
		this.identifier = identifier;
	}

	public KeyAlgorithmInfo(byte[] data)
		: this(Parse(data))
	{
	}

	private static AlgorithmIdentifier2 Parse(byte[] data)
	{
		return AlgorithmIdentifier2.FromObject(data);
	}

	public ContainerData GetPrimary()
	{
		return identifier.GetAlgorithm();
	}

	public KeyInfo GetSecondary()
	{
		return identifier.GetParameters();
	}

	public bool HasTrailer()
	{
		return identifier.GetExtraData() != null;
	}

	public AlgorithmIdentifier2 GetSource()
	{
		return identifier;
	}
}
