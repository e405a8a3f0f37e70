/// <summary>
/// Lists container sections, adds a section, and looks one up by name as graphics settings.
/// </summary>
internal interface IResourceProvider
{
	IContainer[] GetSections();

	IGraphicsSettings FindSection(string name);

	void AddSection(IContainer section);
}
