/*
 * Represents the aside element; CloneNode makes a new instance and copies this element's
 * attributes into it through CopyExcept, passing null as the last argument.
 */
using System.Runtime.CompilerServices;

internal sealed class AsideElement2 : SectioningFlowElement
{
    public const string TagName = "aside";

    [SpecialName]
    public override string GetTagName()
    {
        return "aside";
    }

    protected internal override CssNodeBase CloneNode()
    {
        AsideElement2 copy = new AsideElement2();
        AttributeCollection2.CopyExcept(this.GetAttributes(), copy.GetAttributes(), null);
        return copy;
    }
}
