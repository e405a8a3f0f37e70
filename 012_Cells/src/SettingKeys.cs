/// <summary>
/// Holds six static read-only strings, each computed once when the type is first used, from a
/// KeyCatalog member through bbhh().
/// </summary>
internal sealed class SettingKeys
{
	public static readonly string SettingKey1 = KeyCatalog.caqh.bbhh();
	public static readonly string SettingKey2 = KeyCatalog.caqo.bbhh();
	public static readonly string SettingKey3 = KeyCatalog.caqv.bbhh();
	public static readonly string SettingKey4 = KeyCatalog.caqg.bbhh();
	public static readonly string SettingKey5 = KeyCatalog.caqn.bbhh();
	public static readonly string SettingKey6 = KeyCatalog.caqu.bbhh();
}
