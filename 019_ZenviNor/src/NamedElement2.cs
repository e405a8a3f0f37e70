/// <summary>
/// Holds six string properties and presents itself to two visitor types through five interfaces.
/// CanRegister passes the object to processor.Visit once for each interface, in a fixed order, and
/// then returns the base class's result. Accept calls five numbered visitor methods the same way
/// before the base visit, so both visitors see these views before anything the base class adds.
/// </summary>
internal class NamedElement2 : ContentEntry, ICaptioned3, ITitledItem, INamedString, ICaptioned2, INamedElement
{
    private string label;

    private string title;

    private string description;

    private string caption;

    private string value;

    private string name;

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle3(string value)
    {
        title = value;
    }

    public string GetDescription()
    {
        return description;
    }

    public void SetDescription(string value)
    {
        description = value;
    }

    public string GetCaption()
    {
        return caption;
    }

    public void SetCaption(string value)
    {
        caption = value;
    }

    public string GetValue()
    {
        return value;
    }

    public void SetValue(string value)
    {
        this.value = value;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    protected override bool CanRegister(IVisitor2 processor)
    {
        // Each cast selects the Visit overload for that interface.
        processor.Visit((ICaptioned3)this);
        processor.Visit((ITitledItem)this);
        processor.Visit((INamedString)this);
        processor.Visit((ICaptioned2)this);
        processor.Visit((INamedElement)this);
        return base.CanRegister(processor);
    }

    protected override void Accept(IEntityVisitor3 visitor)
    {
        visitor.Visit22(this);
        visitor.Visit26(this);
        visitor.Visit14(this);
        visitor.Visit34(this);
        visitor.Visit35(this);
        base.Accept(visitor);
    }
}
