/// <summary>
/// Holds a view's host node, its page index and three text fields that start empty. The default
/// width and height are static, so setting them changes them for every instance.
/// </summary>
internal sealed class ViewState5
{
    private ElementNode6 host;
    private int pageIndex;
    private string title = "";
    private string footer = "";
    private string caption = "";
    public ViewState5()
    {
        // The page index starts at 0, set through the setter.
        this.SetPageIndex(0);
    }
    /// <summary>
    /// Both defaults start at 500, and the setters accept any value without a check.
    /// </summary>
    private static float defaultWidth = 500f;
    private static float defaultHeight = 500f;
    internal ElementNode6 GetHost()
    {
        return this.host;
    }
    internal void SetHost(ElementNode6 value)
    {
        this.host = value;
    }
    public int GetPageIndex()
    {
        return this.pageIndex;
    }
    public void SetPageIndex(int value)
    {
        this.pageIndex = value;
    }
    public static float GetDefaultWidth()
    {
        return ViewState5.defaultWidth;
    }
    public static void SetDefaultWidth(float value)
    {
        ViewState5.defaultWidth = value;
    }
    public static float GetDefaultHeight()
    {
        return ViewState5.defaultHeight;
    }
    public static void SetDefaultHeight(float value)
    {
        ViewState5.defaultHeight = value;
    }
    public string GetTitle()
    {
        return this.title;
    }
    public void SetTitle(string value)
    {
        this.title = value;
    }
    public string GetFooter()
    {
        return this.footer;
    }
    public void SetFooter(string value)
    {
        this.footer = value;
    }
    public string GetCaption()
    {
        return this.caption;
    }
    public void SetCaption(string value)
    {
        this.caption = value;
    }
}
