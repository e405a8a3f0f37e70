/// <summary>
/// Content-control node whose only behaviour is to report the repeating-section-item type.
/// </summary>
internal sealed class RepeatingItemNode : SdtNodeBase
{
    public RepeatingItemNode()
    { }
    internal override ZenbeMex.Markup.SdtType GetSdtType()
    {
        return ZenbeMex.Markup.SdtType.RepeatingSectionItem;
    }
}
