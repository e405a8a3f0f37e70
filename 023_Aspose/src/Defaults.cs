/// <summary>
/// Static values: three strings looked up from the resource cache, the last two with the same key,
/// plus two fixed integers.
/// </summary>
[Marker]
internal sealed class Defaults
{
	private Defaults()
	{
	}

   public static readonly string PrimaryText = ResourceCache.Lookup(596687045);
   public static readonly string FallbackText = ResourceCache.Lookup(596686887);
   public static readonly string TertiaryText = ResourceCache.Lookup(596686887);
   public static readonly int Capacity = 22;
   public static readonly int Multiplier = 3;
}
