/// <summary>
/// A sectioning node with its own string-table tag name. Cloning produces a fresh instance and
/// copies the attributes across with no exclusion list.
/// </summary>
internal sealed class NoscriptElement : SectioningNodeBase
{
    // Constructor for parser.
    public NoscriptElement()
    {
    }

    public override string TagName()
    {
        return StringTable.Lookup(678621035);
    }

    protected internal override Node2 Clone()
    {
        NoscriptElement at = new NoscriptElement();
        DeclarationList.CopyExcept(Attributes(), at.Attributes(), null);
        return at;
    }
}
