/// <summary>
/// Matches display settings whose layout equals the stored mode.
/// </summary>
internal sealed class SourceMatchFilter : NamedCodecBase
{
	private ConversionMode2 mode;

	public override bool Matches(DisplaySettings settings)
	{
		return mode == settings.GetLayout();
	}
}
