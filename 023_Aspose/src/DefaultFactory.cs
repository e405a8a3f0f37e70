/// <summary>
/// Reports the Ico format as its directory, treats ConcretePluginRequest directories as outlines,
/// and returns a new ea on each resource request.
/// </summary>
internal sealed class DefaultFactory : IResourceProvider, IDirectoryProvider
{
	public ImageFormat2 GetDirectory()
	{
		return ImageFormat2.Ico;
	}

	public bool IsOutline(DirectoryBase directory)
	{
		return directory is ConcretePluginRequest;
	}

	public FactoryBase GetResource()
	{
		return new ea();
	}
}
