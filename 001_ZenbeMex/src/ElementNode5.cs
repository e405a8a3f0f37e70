/*
 * Represents one node in a tree of named elements and text nodes. It stores attributes as a
 * name-to-pair dictionary, alongside layout values such as indents, spacing and attached settings
 * objects. Two upward links exist side by side: the owner is fixed at construction, is returned by
 * Parent2 and drives namespace lookup and owner-name checks, while the parent is set separately
 * and is walked by ParentElement. A text node is a child with no name and non-empty text; the
 * element navigation methods skip such nodes, but GetChildren returns them too. Clone rebuilds the
 * subtree recursively under a new owner.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class ElementNode5 : INode2
{
    private string prefix;
    private string name;
    /// <summary>
    /// Created once in the constructor and never replaced; GetChildren3 hands out this live list,
    /// so callers add children to it directly, as Clone does.
    /// </summary>
    private readonly List<ElementNode5> children;
    private string text;
    private ElementNode5 parent;
    private ElementNode5 nextSibling;
    private PropertyBag5 attributes;
    private PropertyBag5 parentAttributes;
    private double leftIndent;
    private double rightIndent;
    private double firstLineIndent;
    private double spaceBefore;
    private double spaceAfter;
    private double lineSpacing;
    private PageSize format;
    private RenderSettings3 numbering;
    private PageLayoutSettings style;
    private Dictionary<string, string> values;
    private Dictionary<string, byte[]> binaries;
    /// <summary>
    /// The constructor keeps the caller's dictionary itself rather than a copy, so attributes added
    /// through AddAttribute also appear in the dictionary the caller passed in.
    /// </summary>
    private readonly Dictionary<string, NameValuePair> entries;

    /// <summary>
    /// Set only by the constructor and may be any INode2, but GetOwnerElement yields null when it
    /// is not an ElementNode5, which ends the namespace search and makes the owner-name checks
    /// false.
    /// </summary>
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly INode2 owner;

    /// <summary>
    /// Filled on the first GetAttributeNames call and kept afterwards, so later changes to the
    /// attribute it is read from do not alter the cached list.
    /// </summary>
    private string[] attributeNames;

    /// <summary>
    /// Initializes a new instance of the <see cref="ElementNode5"/> class.
    /// </summary>
    /// <param name="name">The name of the element.</param>
    /// <param name="prefix">The prefix of the element.</param>
    /// <param name="entries">The attributes of the element.</param>
    /// <param name="values">The values of the element.</param>
    /// <param name="owner">The owner node.</param>
    internal ElementNode5(string name, string prefix, Dictionary<string, NameValuePair> entries, Dictionary<string, string> values, INode2 owner)
    {
        SetName(name);
        SetPrefix(prefix);
        this.children = new List<ElementNode5>();
        this.entries = entries;
        SetValues(values);
        this.owner = owner;
        // Both bags start as the shared PropertyBag5.Default2; Clone does not copy the attributes
        // bag, so a clone falls back to this default.
        SetAttributes(PropertyBag5.Default2);
        SetParentAttributes(PropertyBag5.Default2);
    }

    /// <summary>
    /// Shared zero-length array, so every node whose names attribute is null or empty returns this
    /// same instance.
    /// </summary>
    private static readonly string[] EmptyNames = new string[0];

    /// <inheritdoc />
    INode2 INode2.Parent2()
    {
        // Returns the owner link, not the parent field that ParentElement walks.
        return owner;
    }

    /// <inheritdoc />
    INode2 INode2.FirstChild()
    {
        // Picks the first child that is not a text node; a child with an empty name and empty text
        // fails IsTextNode and so is returned here as an element.
        foreach (ElementNode5 child in GetChildren3())
            if (!child.IsTextNode())
                return child;
        return null;
    }

    /// <inheritdoc />
    public INode2 NextElementSibling()
    {
        for (ElementNode5 node = NextSibling2; node != null; node = node.NextSibling2)
            if (!node.IsTextNode())
                return node;
        return null;
    }

    /// <inheritdoc />
    INode2[] INode2.GetChildren()
    {
        // Includes text nodes; List.ToArray yields an ElementNode5 array, which is assigned to
        // INode2[] through array covariance.
        INode2[] result = GetChildren3().ToArray();
        return result;
    }

    /// <inheritdoc />
    string INode2.GetText()
    {
        StringBuilder builder = null;

        // Only direct children are read, so text nested deeper is ignored; for children text "a",
        // an element, then text "b", the result is "ab".
        foreach (ElementNode5 child in GetChildren3())
            if (child.IsTextNode())
            {
                if (builder == null)
                    builder = new StringBuilder();

                builder.Append(child.GetText2());
            }

        // The builder is created lazily, so a node with no text children returns an empty string
        // rather than null.
        if (builder == null)
            return string.Empty;

        return builder.ToString();
    }

    /// <inheritdoc />
    public INode2 ParentElement()
    {
        // Walks the parent links upward, skipping text nodes, and returns null past the top of the
        // chain.
        for (ElementNode5 node = GetParent(); node != null; node = node.GetParent())
            if (!node.IsTextNode())
                return node;
        return null;
    }

    /// <inheritdoc />
    public string GetAttribute(string name)
    {
        return GetAttributeOrDefault(name, null);
    }

    /// <inheritdoc />
    public string GetAttributeOrDefault(string name, string defaultValue)
    {
        // A present name returns the pair's value even when that value is null; the default
        // applies only when the name is absent.
        if (entries.ContainsKey(name))
            return entries[name].GetValue();
        return defaultValue;
    }

    /// <inheritdoc />
    public string[] GetAttributeNames()
    {
        if (attributeNames == null)
            attributeNames = LoadAttributeNames();
        return attributeNames;
    }

    /// <inheritdoc />
    public string GetNamespaceUri()
    {
        return ResolveNamespaceUri(this);
    }

    /// <inheritdoc />
    public override string ToString()
    {
        // GetDisplayText may return null, which string concatenation treats as empty.
        return GetName() + StringTable2.Lookup(-2076895508) + GetDisplayText();
    }

    /// <summary>
    /// Gets the prefix of the node.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public string GetPrefix()
    {
        return prefix;
    }

    /// <summary>
    /// Sets the prefix of the node.
    /// </summary>
    /// <param name="value">The prefix of the node.</param>
    public void SetPrefix(string value)
    {
        prefix = value;
    }

    /// <summary>
    /// Gets the name of the node.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public string GetName()
    {
        return name;
    }

    /// <summary>
    /// Sets the name of the node.
    /// </summary>
    /// <param name="value">The name of the node.</param>
    public void SetName(string value)
    {
        name = value;
    }

    /// <summary>
    /// Gets a value indicating whether the node is locked.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsLocked()
    {
        return false;
    }

    /// <summary>
    /// Adds an attribute with the specified name and value, or updates its value.
    /// </summary>
    /// <param name="name">The name of the attribute.</param>
    /// <param name="value">The value of the attribute.</param>
    internal void AddAttribute(string name, string value)
    {
        // A new name adds a fresh pair; an existing name is updated through the stored pair's
        // SetValue, so the same pair object stays in the dictionary.
        if (!entries.ContainsKey(name))
        {
            entries.Add(name, new NameValuePair(name, value));
            return;
        }

        entries[name].SetValue(value);
    }

    /// <summary>
    /// Gets the child elements that are not text nodes.
    /// </summary>
    /// <returns>Returns the child elements.</returns>
    internal List<ElementNode5> GetElementChildren()
    {
        List<ElementNode5> result = new List<ElementNode5>();

        foreach (ElementNode5 child in GetChildren3())
            if (!child.IsTextNode())
                result.Add(child);

        return result;
    }

    internal bool HasAttribute(string name)
    {
        return entries.ContainsKey(name);
    }

    /// <summary>
    /// Creates a copy of this node and its children under the given owner.
    /// </summary>
    /// <param name="newOwner">The owner of the copy.</param>
    /// <returns>Returns the copy.</returns>
    internal ElementNode5 Clone(INode2 newOwner)
    {
        ElementNode5 clone;
        // The copied dictionaries hold the same NameValuePair instances as the original, because
        // the Dictionary copy constructor copies references; GetValues must not be null here or
        // the constructor throws ArgumentNullException.
        Dictionary<string, NameValuePair> entriesCopy = new Dictionary<string, NameValuePair>(entries);
        Dictionary<string, string> valuesCopy = new Dictionary<string, string>(GetValues());
        clone = new ElementNode5(GetName(), GetPrefix(), entriesCopy, valuesCopy, newOwner);
        clone.SetText(GetText2());
        // Parent and next sibling point to the original node's neighbours, not to clones; the
        // recursive child clones likewise keep references to original nodes, and only their owner
        // is re-pointed.
        clone.SetParent(GetParent());
        clone.NextSibling2 = NextSibling2;
        // Attributes, indents, spacing, format, numbering, style and binaries are not carried
        // over, so the clone keeps the constructor defaults for them.
        clone.SetParentAttributes(GetParentAttributes());
        foreach (ElementNode5 child in GetChildren3())
            clone.GetChildren3().Add(child.Clone(clone));
        return clone;
    }

    internal NameValuePair GetAttributeEntry(string name)
    {
        if (!entries.ContainsKey(name))
            return null;
        return entries[name];
    }

    internal void SetBinary(string name, byte[] data)
    {
        // Created on first use, so GetBinaries returns null until the first SetBinary call.
        if (GetBinaries() == null)
            SetBinaries(new Dictionary<string, byte[]>());

        // Storing data under an existing name replaces the earlier array.
        if (GetBinaries().ContainsKey(name))
        {
            GetBinaries()[name] = data;
            return;
        }

        GetBinaries().Add(name, data);
    }

    [ZenbeMex.XAttr.DisplayNameAttribute]
    internal string GetDisplayText()
    {
        return GetAttribute(StringTable2.Lookup(-2076903949));
    }

    internal List<ElementNode5> GetChildren3()
    {
        return children;
    }

    internal ElementNode5 GetOwnerElement()
    {
        return owner as ElementNode5;
    }

    internal string GetText2()
    {
        return text;
    }

    internal void SetText(string value)
    {
        text = value;
    }

    internal ElementNode5 GetParent()
    {
        return parent;
    }

    internal void SetParent(ElementNode5 value)
    {
        parent = value;
    }

    internal ElementNode5 NextSibling2
    {
        get { return nextSibling; }
        set { nextSibling = value; }
    }

    internal PropertyBag5 GetAttributes()
    {
        return attributes;
    }

    internal void SetAttributes(PropertyBag5 value)
    {
        attributes = value;
    }

    internal PropertyBag5 GetParentAttributes()
    {
        return parentAttributes;
    }

    internal void SetParentAttributes(PropertyBag5 value)
    {
        parentAttributes = value;
    }

    internal double GetLeftIndent()
    {
        return leftIndent;
    }

    internal void SetLeftIndent(double value)
    {
        leftIndent = value;
    }

    internal double GetRightIndent()
    {
        return rightIndent;
    }

    internal void SetRightIndent(double value)
    {
        rightIndent = value;
    }

    internal double GetFirstLineIndent()
    {
        return firstLineIndent;
    }

    internal void SetFirstLineIndent(double value)
    {
        firstLineIndent = value;
    }

    internal double GetSpaceBefore()
    {
        return spaceBefore;
    }

    internal void SetSpaceBefore(double value)
    {
        spaceBefore = value;
    }

    internal double GetSpaceAfter()
    {
        return spaceAfter;
    }

    internal void SetSpaceAfter(double value)
    {
        spaceAfter = value;
    }

    internal double GetLineSpacing()
    {
        return lineSpacing;
    }

    internal void SetLineSpacing(double value)
    {
        lineSpacing = value;
    }

    internal bool HasFormat()
    {
        // True when either the format object is set or the attribute is present, even if no format
        // object was ever assigned.
        return GetFormat() != null || HasAttribute(StringTable2.Lookup(-2076717210));
    }

    internal bool IsTextNode()
    {
        // For example, a null name with text "x" gives true, a name "p" with text gives false, and
        // an empty name with empty text gives false.
        return string.IsNullOrEmpty(GetName()) && !string.IsNullOrEmpty(GetText2());
    }

    internal bool IsBodyNode()
    {
        return GetName() == StringTable2.Lookup(-2076875196);
    }

    internal bool IsRootBody()
    {
        // Requires the owner to be an ElementNode5, not just any non-null INode2.
        return IsBodyNode() && GetOwnerElement() != null;
    }

    internal bool IsInBodyOwner()
    {
        return GetOwnerElement() != null && GetOwnerElement().GetName() == StringTable2.Lookup(-2076720992);
    }

    internal bool IsBlankDisplayText()
    {
        return StringHelper.IsValid(GetDisplayText());
    }

    internal bool IsInNamedOwner()
    {
        return GetOwnerElement() != null && GetOwnerElement().GetName() == StringTable2.Lookup(-2076717642);
    }

    internal bool IsPlainFormat()
    {
        // True only when none of the three key and value checks succeed on the attributes bag; the
        // first two test the same key against two different values.
        return !GetAttributes().HasValue(StringTable2.Lookup(-2076324768), StringTable2.Lookup(-2076936620))
            && !GetAttributes().HasValue(StringTable2.Lookup(-2076324768), StringTable2.Lookup(-2076433532))
            && !GetAttributes().HasValue(StringTable2.Lookup(-2076440638), StringTable2.Lookup(-2076936680));
    }

    internal PageSize GetFormat()
    {
        return format;
    }

    internal void SetFormat(PageSize value)
    {
        format = value;
    }

    internal RenderSettings3 GetNumbering()
    {
        return numbering;
    }

    internal void SetNumbering(RenderSettings3 value)
    {
        numbering = value;
    }

    internal bool IsBlockElement()
    {
        // Matches the body name or one of four further names, compared case-sensitively with ==.
        return IsBodyNode()
            || GetName() == StringTable2.Lookup(-2077086873)
            || GetName() == StringTable2.Lookup(-2076323651)
            || GetName() == StringTable2.Lookup(-2076717731)
            || GetName() == StringTable2.Lookup(-2076395409);
    }

    internal bool IsLastElement()
    {
        // Text siblings that follow this node do not count, so a node followed only by text is
        // still last.
        return NextElementSibling() == null;
    }

    internal IEnumerable<string> GetEntryKeys()
    {
        // A live view of the keys; adding an attribute while enumerating it makes the enumerator
        // throw InvalidOperationException.
        return entries.Keys;
    }

    internal PageLayoutSettings GetStyle()
    {
        return style;
    }

    internal void SetStyle(PageLayoutSettings value)
    {
        style = value;
    }

    internal Dictionary<string, string> GetValues()
    {
        return values;
    }

    private void SetValues(Dictionary<string, string> value)
    {
        values = value;
    }

    internal Dictionary<string, byte[]> GetBinaries()
    {
        return binaries;
    }

    private void SetBinaries(Dictionary<string, byte[]> value)
    {
        binaries = value;
    }

    /// <summary>
    /// Looks up the namespace attribute on the node or the nearest owner that has it.
    /// </summary>
    /// <param name="node">The node to start from.</param>
    /// <returns>Returns the namespace, or an empty string if none is found.</returns>
    private static string ResolveNamespaceUri(ElementNode5 node)
    {
        // A value on the node wins even when it is an empty string; only a null result moves the
        // search to the owner.
        string attribValue = node.GetAttribute(StringTable2.Lookup(-2076327480));

        if (attribValue != null)
            return attribValue;

        // Recursion ends at the first node whose owner is not an ElementNode5, so its depth equals
        // the length of the owner chain.
        if (node.GetOwnerElement() == null)
            return string.Empty;

        return ResolveNamespaceUri(node.GetOwnerElement());
    }

    /// <summary>
    /// Loads the attribute names.
    /// </summary>
    /// <returns>Returns attribute names.</returns>
    private string[] LoadAttributeNames()
    {
        string names = GetAttribute(StringTable2.Lookup(-2076940238));

        if (string.IsNullOrEmpty(names))
            return EmptyNames;

        // A non-empty attribute value is split into separate names by
        // FontSizeCalculator.SplitTokens.
        return FontSizeCalculator.SplitTokens(names);
    }
}
