/// <summary>
/// Represents the "del" element. CloneNode builds a new element and copies this element's
/// attributes into it.
/// </summary>
internal sealed class DelElement : CitedTimeElement
{
    public const string TagName = "del";

    public override string GetTagName()
    {
        return TagName;
    }

    protected internal override CssNodeBase CloneNode()
    {
        var clone = new DelElement();
        AttributeCollection2.CopyExcept(this.GetAttributes(), clone.GetAttributes(), null);
        return clone;
    }
}
