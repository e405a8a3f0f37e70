/// <summary>
/// Holds a string value and a key name, plus two shared pooled name strings.
/// </summary>
internal sealed class Attribute4
{
	public static readonly string PrimaryName = StringPool.Lookup(-187815191);

	public static readonly string SecondaryName = StringPool.Lookup(-187815175);

	public string Value;

	public string KeyName;
}
