/// <summary>
/// Pairs a source path, stored as given, with read settings, using a StyleKey built from
/// ReadMode.Default when settings is null.
/// </summary>
internal sealed class SourceDescriptor
{
	private readonly string sourcePath;

	private readonly StyleKey settings;

	public SourceDescriptor(string sourcePath, StyleKey settings)
	{
		this.sourcePath = sourcePath;
		this.settings = settings ?? new StyleKey(ReadMode.Default);
	}

	public string GetSourcePath()
	{
		return sourcePath;
	}

	public StyleKey GetSettings()
	{
		return settings;
	}
}
