/// <summary>
/// A section element whose CloneNode creates a new instance and fills its attributes from this
/// one's through CopyExcept.
/// </summary>
internal sealed class SectionElement : SectioningFlowElement
{
    public const string TagName = "section";

    public override string LocalName => TagName;

    protected internal override CssNodeBase CloneNode()
    {
        var res = new SectionElement();
        AttributeCollection2.CopyExcept(GetAttributes(), res.GetAttributes(), null);
        return res;
    }
}
