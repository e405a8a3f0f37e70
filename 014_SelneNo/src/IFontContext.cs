/// <summary>
/// Extends DataSource with getters for a family-info list and a style-info document.
/// </summary>
internal interface IFontContext : DataSource
{
	NotifyingEntryList GetFamilyInfo();

	DocumentBase GetStyleInfo();
}
