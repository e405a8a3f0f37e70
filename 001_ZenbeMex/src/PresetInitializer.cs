/// <summary>
/// Configure creates render settings bound to the document and applies them through SetLineSpacing.
/// </summary>
internal sealed class PresetInitializer : InitializerBase
{
	public PresetInitializer()
	{
	}

	protected override void Configure()
	{
		RenderSettings settings = new RenderSettings(true);
		settings.SetDocument(this.Document());
		this.SetLineSpacing(settings);
	}
}
