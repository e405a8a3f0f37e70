/// <summary>
/// Form-associated, interactive phrasing element that keeps its name and disabled flag in fields.
/// excludedAttributes holds those two attribute names, so FromAttributes and Clone copy every other
/// attribute but never them. FromAttributes sets disabled when the disabled attribute is present
/// with any non-null value, and sets name to that attribute's value or null. Reset2 writes the
/// fields back: a true flag is replaced or added as an OptionalSetting and a false one removes the
/// attribute. A name is written only when non-blank, so a blank name leaves an existing attribute
/// as it was. Clone also copies the text.
/// </summary>
internal sealed class FormControlNode : ComponentText, IResettable
{
    private static readonly string[] excludedAttributes = { StringTable.Lookup(678598175), StringTable.Lookup(678598269) };

    private bool disabled;

    private string name;

    public FormControlNode()
    {
    }

    public FormControlNode(string text) : base(text)
    {
    }

    public override string TagName
    {
        get { return StringTable.Lookup(678624224); }
    }

    public override ContentCategory ContentCategories
    {
        get { return ContentCategory.Flow | ContentCategory.Phrasing | ContentCategory.Interactive | ContentCategory.FormAssociated; }
    }

    public void Reset2()
    {
        if (disabled)
        {
            attributes.ReplaceOrAdd(new OptionalSetting(StringTable.Lookup(678598269), disabled));
        }
        else
        {
            attributes.Remove(StringTable.Lookup(678598269));
        }

        if (!TextFlow.IsBlank(name))
        {
            attributes.SetValue(StringTable.Lookup(678598175), name);
        }
    }

    protected internal override Node2 Clone()
    {
        FormControlNode copy = new FormControlNode();
        copy.text = text;
        copy.name = name;
        copy.disabled = disabled;
        DeclarationList.CopyExcept(Attributes(), copy.Attributes(), excludedAttributes);
        return copy;
    }

    public bool IsDisabled()
    {
        return disabled;
    }

    public void IsDisabled(bool value)
    {
        disabled = value;
    }

    public string Name()
    {
        return name;
    }

    public void Name(string value)
    {
        name = value;
    }

    internal static FormControlNode FromAttributes(DeclarationList declarations)
    {
        FormControlNode control = new FormControlNode();
        if (EnumerableExtensions.IsEmptySequence<ICssNode>(declarations))
        {
            return control;
        }

        control.name = declarations.GetValueOf(StringTable.Lookup(678598175));
        if (declarations.GetValueOf(StringTable.Lookup(678598269)) != null)
        {
            control.disabled = true;
        }

        DeclarationList.CopyExcept(declarations, control.Attributes(), excludedAttributes);
        return control;
    }
}
