/// <summary>
/// Builds a named tree node with a string attribute map and a child list. A child adds itself to
/// its parent's list in the constructor and keeps the value that call returns as its fixed index,
/// while a root uses -1. NextElementSibling returns the child at index - 1 and ParentElement the
/// child at index + 1, each null past either end of the list or without a parent, while Parent2
/// returns the parent. AddProperty returns the node so calls chain, and GetAttributeNames hands the
/// "domainName" attribute, or an empty string, to a helper. GetText is empty, the type tests are
/// false and GetPrefix is "table".
/// </summary>
internal sealed class ScopeNode : IStyledNode2, INode2
{
    internal ScopeNode(string value) : this(value, null)
    {
    }

    internal ScopeNode(string value, ScopeNode parent)
    {
        this.name = value;
        this.attributes = new ItemMap<string>(false);
        this.children = new cdc();

        if (parent != null)
        {
            this.index = parent.children.aptl(this);
            this.parent = parent;
        }
        else
        {
            this.index = -1;
        }
    }

    internal static ScopeNode Create(string laggNodeName)
    {
        return new ScopeNode(laggNodeName);
    }

    internal static ScopeNode CreateChild(string laggNodeName, ScopeNode laggParentNode)
    {
        return new ScopeNode(laggNodeName, laggParentNode);
    }

    public string GetText()
    {
        return string.Empty;
    }

    public string GetAttributeOrDefault(string name, string defaultValue)
    {
        if (!this.attributes.ContainsKey(name)) return defaultValue;

        return this.attributes[name];
    }

    public string[] GetAttributeNames()
    {
        return FontSizeCalculator.bkhp(this.GetAttributeOrDefault("domainName", string.Empty));
    }

    public INode2 FirstChild()
    {
        return children.aptn() == 0 ? null : children[0];
    }

    public INode2 NextElementSibling()
    {
        if (this.parent == null) return null;
        if (this.index <= 0)
            return null;

        return this.parent.children[this.index - 1];
    }

    public INode2 ParentElement()
    {
        if (this.parent == null)
            return null;
        if (this.index >= this.parent.children.aptn() - 1)
            return null;

        return this.parent.children[this.index + 1];
    }

    public INode2[] GetChildren()
    {
        INode2[] result = this.children.aptm();
        return result;
    }

    public bool HasSingleChild()
    {
        return this.children.aptn() == 1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsComment()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsText()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsCData()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsProcessingInstruction()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsDocumentType()
    {
        return false;
    }

    public INode2 Parent2()
    {
        return this.parent;
    }

    internal ScopeNode AddProperty(string name, string value)
    {
        this.attributes.Add(name, value);

        return this;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetPrefix()
    {
        return "table";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetName()
    {
        return this.name;
    }

    public void SetName(string value)
    {
        this.name = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsLocked()
    {
        return false;
    }

    private string name;
    private readonly int index;
    private readonly ItemMap<string> attributes;

    [ZenbeMex.XAttr.LinkAttribute] private readonly ScopeNode parent;
    private readonly cdc children;
}
