/// <summary>
/// Groups a title, a subtitle and a settings bag created empty.
/// </summary>
internal sealed class ItemDescriptor
{
	public string Title;

	public string Subtitle;

	public SettingsBag Settings = new SettingsBag();
}
