/// <summary>
/// Matches when the resolved value's bncl() equals the options' size X.
/// </summary>
internal class ZeroWidthShape : ConfiguredBase
{
    public override bool Matches(RenderOptions4 a) => this.GetResolved().bncl() == a.GetSize().GetX();
}
