/// <summary>
/// Index zero matches any inset level above zero; any other index needs the level to equal it.
/// </summary>
internal sealed class DepthFilter : IndexedElementBase
{

	public override bool MatchesLevel(DisplaySettings settings)
	{
		if (GetIndex() == 0) return settings.GetInsets().GetLevel() > GetIndex();
		return settings.GetInsets().GetLevel() == GetIndex();
	}
}
