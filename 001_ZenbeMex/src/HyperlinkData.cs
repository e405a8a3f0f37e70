/// <summary>
/// Records a hyperlink's bounds, target, label and tag for display. The public constructor
/// classifies the target. A prefixed path loses its first character and the rest is normalized,
/// while any other target is stored as given. Clone reuses the stored classification and carries
/// the page over, and the copy's index starts at 0.
/// </summary>
internal sealed class HyperlinkData : DisplayInfo
{
    private readonly string tag;
    private int index;
    private readonly bool isPrefixed;
    private readonly string linkValue;
    private readonly string label;
    public HyperlinkData(System.Drawing.RectangleF bounds, string target, string label, string tag)
        : base(bounds)
    {
        if (UriPathHelper.IsPrefixedPath(target))
        {
            isPrefixed = true;
            // Only the text after the leading character is normalized and stored.
            linkValue = TextAnchor2.Normalize(target.Substring(1));
        }
        else
        {
            isPrefixed = false;
            linkValue = target;
        }
        this.label = label;
        this.tag = tag;
    }
    /// <summary>
    /// Takes the already classified value, so a cloned link is not stripped and normalized a second
    /// time.
    /// </summary>
    private HyperlinkData(System.Drawing.RectangleF bounds, bool isPrefixed, string linkValue, string label, string tag)
            : base(bounds)
    {
        this.isPrefixed = isPrefixed;
        this.linkValue = linkValue;
        this.label = label;
        this.tag = tag;
    }
    public override DisplayInfo Clone()
    {
        HyperlinkData copy = new HyperlinkData(GetBounds(), isPrefixed, linkValue, label, GetTag());
        copy.SetPage(GetPage());
        return copy;
    }
    public bool IsPrefixed()
    {
        return isPrefixed;
    }
    public string GetValue()
    {
        return linkValue;
    }
    public string GetLabel()
    {
        return label;
    }
    public string GetTag()
    {
        return tag;
    }
    public int GetIndex()
    {
        return index;
    }
    public void SetIndex(int value)
    {
        index = value;
    }
    public override ObjectKind Kind()
    {
        return ObjectKind.Hyperlink;
    }
}
