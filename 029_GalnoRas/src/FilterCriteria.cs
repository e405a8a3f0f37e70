/// <summary>
/// Holds filter settings (two include flags, an author and a category) and turns them into a filter
/// node. The setters can run in any order, and each BuildFilter call builds a new node from the
/// values current at that moment.
/// </summary>
internal sealed class FilterCriteria
{
    private string _author;
    private string _category;
    private bool _includeImages;
    private bool _includeText;

    public FilterCriteria()
    {
    }

    public FilterCriteria(bool includeImages)
    {
        _includeImages = includeImages;
    }

    public bool IncludeImages()
    {
        return _includeImages;
    }

    public void IncludeImages(bool value)
    {
        _includeImages = value;
    }

    public bool IncludeText()
    {
        return _includeText;
    }

    public void IncludeText(bool value)
    {
        _includeText = value;
    }

    public string GetAuthor()
    {
        return _author;
    }

    public void SetAuthor(string value)
    {
        _author = value;
    }

    public string GetCategory()
    {
        return _category;
    }

    public void SetCategory(string value)
    {
        // Values that TextFlow.IsBlank reports as blank are ignored, so an earlier category stays
        // in place. SetAuthor, by contrast, stores any value, including null.
        if (TextFlow.IsBlank(value))
        {
            return;
        }
        _category = value;
    }

    public EnumAttributeNode BuildFilter()
    {
        var node = new EnumAttributeNode(EnumAttributeNode.NodeKind.Filter);
        if (_includeImages)
        {
            node.Attributes().Add(new OptionalSetting(StringTable.Lookup(678623186), true));
        }
        if (_includeText)
        {
            node.Attributes().Add(new OptionalSetting(StringTable.Lookup(678599061), true));
        }
        // Author and category are copied only when non-null, so a default-constructed instance
        // produces a node with nothing added by this method.
        if (_author != null)
        {
            node.SetAuthor(_author);
        }
        if (_category != null)
        {
            node.SetCategory(_category);
        }
        return node;
    }
}
