using System.Collections;
using GalnoRas.Comparison.Html.Node;

/// <summary>
/// Composite HTML comparison node with an id, a key and a tag name.
/// </summary>
internal sealed class ComparisonHtmlStyledNode : ComparisonHtmlCompositeNode, IHtmlNode, IComparisonContainer, IComparisonNode, IEnumerable, IIdentifiable, INamedTag
{
    /// <summary>
    /// Id, key and tag name are plain values set by the caller. Nothing here checks them, and each
    /// stays null until it is set.
    /// </summary>
    private string id;
    private string key;
    private string tagName;

    public string GetId()
    {
        return id;
    }

    public void SetId(string value)
    {
        id = value;
    }

    public string GetKey()
    {
        return key;
    }

    public void SetKey(string value)
    {
        key = value;
    }

    public string GetTagName()
    {
        return tagName;
    }

    public void SetTagName(string value)
    {
        tagName = value;
    }
}
