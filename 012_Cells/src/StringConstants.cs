/// <summary>
/// Holds nine strings fetched from the string pool once during static initialization. Later reads
/// of these readonly fields reuse the same values without further pool lookups.
/// </summary>
internal sealed class StringConstants
{
	public static readonly string Text01 = StringPool.Lookup(-187705789);
	public static readonly string Text02 = StringPool.Lookup(-187705767);
	public static readonly string Text03 = StringPool.Lookup(-187705811);
	public static readonly string Text04 = StringPool.Lookup(-187705804);
	public static readonly string Text05 = StringPool.Lookup(-187705839);
	public static readonly string Text06 = StringPool.Lookup(-187705649);
	public static readonly string Text07 = StringPool.Lookup(-187705680);
	public static readonly string Text08 = StringPool.Lookup(-187705699);
	public static readonly string Text09 = StringPool.Lookup(-187815558);
}
