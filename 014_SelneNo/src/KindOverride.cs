/// <summary>
/// Versioned item whose tag is always FontKind value 11 and whose version is a plain stored
/// integer.
/// </summary>
internal sealed class KindOverride : IVersionedItem
{
	private int version;

	FontKind IVersionedItem.GetTag()
	{
		return (FontKind)11;
	}

	public int GetVersion()
	{
		return version;
	}

	public void SetVersion(int A_1)
	{
		version = A_1;
	}

	internal KindOverride()
	{
	}
}
