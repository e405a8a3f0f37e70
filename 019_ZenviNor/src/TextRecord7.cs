/// <summary>
/// Text record with a name, a label, a value and further texts.
/// </summary>
internal sealed class TextRecord7 : IMultiVisitor, IHeightNode, INameHolder2, INamed2, IStringProperty, ILabeled3
{
    private string name;
    private string label;
    private string tertiaryText;
    private string value;
    private string name5;

    public TextRecord7(string name, string label, string tertiaryText, string value, string name5)
    {
        SetName(name);
        SetLabel(label);
        TertiaryText = tertiaryText;
        SetValue(value);
        SetName5(name5);
    }

    /// <summary>
    /// An empty or null name gives true. Otherwise an empty value gives false, and otherwise the
    /// result is true only when the label is empty. Examples: name "a", label "", value "v" gives
    /// true; name "a", label "x", value "v" gives false.
    /// </summary>
    public bool IsHandled()
    {
        if (string.IsNullOrEmpty(GetName()))
        {
            return true;
        }

        if (string.IsNullOrEmpty(GetValue()))
        {
            return false;
        }

        return string.IsNullOrEmpty(GetLabel());
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string text)
    {
        name = text;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string text)
    {
        label = text;
    }

    public string TertiaryText
    {
        get { return tertiaryText; }
        set { tertiaryText = value; }
    }

    public string GetValue()
    {
        return value;
    }

    public void SetValue(string text)
    {
        value = text;
    }

    public string GetName5()
    {
        return name5;
    }

    public void SetName5(string text)
    {
        name5 = text;
    }

    /// <summary>
    /// A null visitor is ignored. Otherwise each of the six visit methods runs once in this fixed
    /// order, with no early exit.
    /// </summary>
    public void Accept(IEntityVisitor3 visitor)
    {
        if (visitor == null)
        {
            return;
        }

        visitor.Visit((IMultiVisitor)this);
        visitor.Visit30(this);
        visitor.Visit23(this);
        visitor.Visit37(this);
        visitor.Visit31(this);
        visitor.Visit4(this);
    }

    /// <summary>
    /// A false result from the INamed2 visit stops everything after it. The IHeightNode result is
    /// ignored. A false result from the IStringProperty visit skips the label and name-holder
    /// visits.
    /// </summary>
    public void Accept(IVisitor2 visitor)
    {
        if (visitor == null)
        {
            return;
        }

        if (!visitor.Visit((INamed2)this))
        {
            return;
        }

        visitor.Visit((IHeightNode)this);
        if (!visitor.Visit((IStringProperty)this))
        {
            return;
        }

        visitor.Visit((ILabeled3)this);
        visitor.Visit((INameHolder2)this);
    }
}
