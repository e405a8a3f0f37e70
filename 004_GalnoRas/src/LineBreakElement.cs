/*
 * Represents a br element, categorised as both flow and phrasing content. Cloning creates a fresh
 * element and copies the attributes into it through AttributeCollection2.CopyExcept, passing null
 * as the exclusion argument.
 */
using GalnoRas.Metadata.Common;

internal sealed class LineBreakElement : HtmlElementBase2
{
    public const string TagName = "br";

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetTagName()
    {
        return TagName;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ElementCategory GetCategories()
    {
        return ElementCategory.Flow | ElementCategory.Phrasing;
    }

    protected internal override CssNodeBase CloneElement()
    {
        LineBreakElement clone = new LineBreakElement();
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
        return clone;
    }
}
