/// <summary>
/// Matches only when the resolved weight exactly equals the view size's X.
/// </summary>
internal class ZeroValueMatcher : ConfiguredBase
{
    public override bool Matches(RenderOptions4 options)
    {
        float weight = GetResolved().Weight();
        PixelPoint size = options.GetViewSize();

        return weight == size.GetX();
    }
}
