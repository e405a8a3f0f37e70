/// <summary>
/// Abstract parent element whose node type is both flow and sectioning, and whose content category
/// is flow.
/// </summary>
internal abstract class SectioningFlowElement : ParentElement
{
    public override ElementCategory GetNodeType()
    {
        return ElementCategory.Flow | ElementCategory.Sectioning;
    }

    protected internal override ElementCategory ContentCategory()
    {
        return ElementCategory.Flow;
    }
}
