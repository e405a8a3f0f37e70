/// <summary>
/// Holds a title, version number, author and description as mutable public fields.
/// </summary>
internal sealed class SettingsRecord
{
	public string Title;

	public int Version;

	public string Author;

	public string Description;
}
