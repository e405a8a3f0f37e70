/// <summary>
/// Holds a title set at construction and changeable later. Register adds the object to a non-null
/// source once as IPropertyHandler and once as IKeyed, or hands it as IKeyed to a non-null writer;
/// null targets are ignored.
/// </summary>
internal sealed class NamedItem2 : IPropertyHandler, IKeyed
{
    private string title;

    internal NamedItem2(string title)
    {
        SetTitle(title);
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public bool IsActive()
    {
        return string.IsNullOrEmpty(GetTitle());
    }

    public void Register(IWritableSource source)
    {
        if (source != null)
        {
            source.AddItem((IPropertyHandler)this);
            source.AddItem((IKeyed)this);
        }
    }

    public void Register(ArchiveWriter2 writer)
    {
        if (writer != null)
        {
            writer.__n79e61607574be3fae39f3acf((IKeyed)this);
        }
    }
}
