/// <summary>
/// Settings object that passes five StringTable entries, looked up by fixed ids, to BaseSettings.
/// </summary>
internal sealed class ResourceNames : BaseSettings
{
	internal ResourceNames() : base(StringTable.cgza(1247611057), StringTable.cgza(1247611039), StringTable.cgza(1247611001), StringTable.cgza(1247610969), StringTable.cgza(1247610936))
	{
	}
}
