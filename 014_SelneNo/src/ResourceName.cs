/// <summary>
/// Holds a string key and value, both fixed at construction.
/// </summary>
internal sealed class ResourceName
{
	internal readonly string key;

	internal readonly string value;

	internal ResourceName(string key, string value)
	{
		this.key = key;
		this.value = value;
	}
}
