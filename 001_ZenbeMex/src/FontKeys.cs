/// <summary>
/// Static holder for one shared resource key; the private constructor prevents instances.
/// </summary>
internal sealed class FontKeys
{
	private FontKeys()
	{
	}

	public static readonly ResourceKey2 Key = new ResourceKey2(StringTable2.Lookup(-2077904515));
}
