/// <summary>
/// An ObjectNodeBase subtype that fixes only its tag name. It clones by copying the attributes,
/// with no exclusions, into a new instance.
/// </summary>
internal sealed class OptionElement : ObjectNodeBase
{
    // Constructor for parser.
    public OptionElement()
    {
    }

    public override string TagName()
    {
        return StringTable.Lookup(678619121);
    }

    protected internal override Node2 Clone()
    {
        OptionElement s = new OptionElement();
        DeclarationList.CopyExcept(Attributes(), s.Attributes(), null);
        return s;
    }
}
