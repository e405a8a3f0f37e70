/// <summary>
/// Settings object whose names array, title, description and path are each kept in the inherited
/// fjc table under its own string key. Setters store the value directly. Getters cast it back, so a
/// value of another type under that key throws when read.
/// </summary>
[Category(CategoryKind.Resource)]
internal sealed class SettingsProfile : SettingsBase
{
	[ConstructorMarker]
	public SettingsProfile() : base(XUt.GetString(-1405814542), XUt.GetString(-1405840542))
	{
	}

	public string[] GetNames()
	{
		return (string[])fjc[XUt.GetString(-1405814778)];
	}

	public void SetNames(string[] value)
	{
		fjc[XUt.GetString(-1405814778)] = value;
	}

	public string GetTitle()
	{
		return (string)fjc[XUt.GetString(-1405814755)];
	}

	public void SetTitle(string value)
	{
		fjc[XUt.GetString(-1405814755)] = value;
	}

	public string GetDescription()
	{
		return (string)fjc[XUt.GetString(-1405814732)];
	}

	public void SetDescription(string value)
	{
		fjc[XUt.GetString(-1405814732)] = value;
	}

	public string GetPath()
	{
		return (string)fjc[XUt.GetString(-1405814719)];
	}

	public void SetPath(string value)
	{
		fjc[XUt.GetString(-1405814719)] = value;
	}
}
