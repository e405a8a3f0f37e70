/// <summary>
/// Makes one id from GuidFactory.byod("sha512"); GetSecondaryId returns the same array as GetId.
/// </summary>
internal sealed class KeyBundle
{
	private readonly byte[] id;

	private readonly byte[] secondaryId;

	public KeyBundle()
	{
		id = GuidFactory.byod("sha512").ToByteArray();
		secondaryId = GetId();
	}

	public byte[] GetId()
	{
		return id;
	}

	public byte[] GetSecondaryId()
	{
		return secondaryId;
	}
}
