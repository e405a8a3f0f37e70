/// <summary>
/// True when the settings' inset size is at least this element's index.
/// </summary>
internal sealed class MinimumSizeRule : IndexedElementBase
{
	public override bool MeetsMinimumSize(DisplaySettings settings)
	{
		return settings.GetInsets().GetSize() >= GetIndex();
	}
}
