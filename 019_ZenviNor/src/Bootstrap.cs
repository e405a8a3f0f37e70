/// <summary>
/// Registers the DXF and DWG format handlers with FormatHandlerRegistry2 when RegisterModules runs.
/// </summary>
[MetadataAttribute(ConfigKey.ModuleInit)]
internal sealed class Bootstrap
{
	internal static void RegisterModules()
	{
		FormatHandlerRegistry2.Register(new DxfFormatHandler());
		FormatHandlerRegistry2.Register(new DwgFormatHandler());
	}
}
