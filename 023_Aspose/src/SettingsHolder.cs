/// <summary>
/// Holds the settings list.
/// </summary>
public sealed class SettingsHolder
{
	private ItemList3 	settings;



	internal SettingsHolder()
	{
		this.settings = new ItemList3();
	}


	public ItemList3 GetSettings()
	{
	 return this.settings;
	}
}
