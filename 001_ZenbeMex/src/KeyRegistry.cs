/// <summary>
/// Holds two static ResourceKey2 values built from StringTable2 lookups by fixed keys.
/// </summary>
internal abstract class KeyRegistry
{
	public static readonly ResourceKey2 FirstKey = new ResourceKey2(StringTable2.Lookup(-2077942936));

	public static readonly ResourceKey2 SecondKey = new ResourceKey2(StringTable2.Lookup(-2077942889));
}
