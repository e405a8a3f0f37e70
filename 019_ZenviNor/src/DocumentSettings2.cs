/// <summary>
/// Holds a document's title, visibility, border style and theme. By default the title is null and
/// the document is not visible. The theme is created in the constructor and has no setter.
/// CreateDefault also sets the border to None and replaces the theme with a newly created one.
/// </summary>
internal sealed class DocumentSettings2
{
    private string title;
    private bool visible;
    private BorderStyle border;
    private RenderOptions4 theme;

    public DocumentSettings2()
    {
        theme = RenderOptions4.Create();
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public bool GetVisible()
    {
        return visible;
    }

    public void SetVisible(bool value)
    {
        visible = value;
    }

    public BorderStyle GetBorder()
    {
        return border;
    }

    public void SetBorder(BorderStyle value)
    {
        border = value;
    }

    public RenderOptions4 GetTheme()
    {
        return theme;
    }

    internal static DocumentSettings2 CreateDefault()
    {
        DocumentSettings2 root = new DocumentSettings2();
        root.SetBorder(BorderStyle.None);
        root.theme = RenderOptions4.Create();
        return root;
    }
}
