/// <summary>
/// Holds the captions of a text.
/// </summary>
internal sealed class TextProperties
{
    /// <summary>
    /// All four captions start as empty strings rather than null, so each getter returns empty text
    /// until a setter runs. The setters store whatever they are given, null included.
    /// </summary>
    private string title = string.Empty;
    private string subtitle = string.Empty;
    private string remark = string.Empty;
    private string text = string.Empty;

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    public string GetSubtitle()
    {
        return subtitle;
    }

    public void SetSubtitle(string value)
    {
        subtitle = value;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public string GetRemark()
    {
        return remark;
    }

    public void SetRemark(string value)
    {
        remark = value;
    }
}
