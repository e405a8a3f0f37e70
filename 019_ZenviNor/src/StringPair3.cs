/// <summary>
/// Holds a title and a value set by the constructor, plus an optional description, and exposes them
/// to two kinds of visitor. The IEntityVisitor3 overload calls three visit methods in a fixed
/// order. The IVisitor2 overload visits the string property only when the titled-item visit returns
/// true. Null visitors are ignored.
/// </summary>
internal sealed class StringPair3 : IPageSink, ITitledItem, IStringProperty
{
    private string title;
    private string value;
    private string description;

    /// <summary>
    /// Description starts null until SetDescription is called.
    /// </summary>
    public StringPair3(string nodeName, string chapterName)
    {
        this.SetTitle3(nodeName);
        this.SetValue(chapterName);
    }

    public bool IsReady()
    {
        if (string.IsNullOrEmpty(this.GetTitle()) || string.IsNullOrEmpty(this.GetValue()))
        {
            return true;
        }

        return false;
    }

    public string GetTitle()
    {
        return this.title;
    }

    public void SetTitle3(string value)
    {
        this.title = value;
    }

    public string GetValue()
    {
        return this.value;
    }

    public void SetValue(string value)
    {
        this.value = value;
    }

    public string GetDescription()
    {
        return this.description;
    }

    public void SetDescription(string value)
    {
        this.description = value;
    }

    public void Accept(IEntityVisitor3 chapter)
    {
        if (chapter == null)
        {
            return;
        }

        chapter.Visit(this);
        chapter.Visit14(this);
        chapter.Visit31(this);
    }

    public void Accept(IVisitor2 section)
    {
        if (section == null)
        {
            return;
        }

        if (!section.Visit((ITitledItem)this))
        {
            return;
        }

        section.Visit((IStringProperty)this);
    }
}
