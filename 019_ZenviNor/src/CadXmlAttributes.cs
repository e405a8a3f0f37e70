/*
 * Reads up to thirteen named attributes off an XML element once, at construction, into private
 * string fields that callers can only read back afterwards. The attribute names come from resource
 * strings held in per-instance key fields, and Apply hands the object to a visitor for
 * type-specific handling.
 */
using System.Xml;
using ZenviNor.FileFormats.Dgn;

/// <summary>
/// Element attribute information.
/// </summary>
internal sealed class CadXmlAttributes : ChildElementNode
{
    /// <summary>
    /// Each value stays null when its attribute is absent from the element, and becomes an empty
    /// string when the attribute is present but empty.
    /// </summary>
    private string name;
    private string title;
    private string description;
    private string author;
    private string version;
    private string category;
    private string comment;
    private string owner;
    private string group;
    private string tag;
    private string kind;
    private string source;
    private string label;
    /// <summary>
    /// Field initializers run before the base constructor and the constructor body, so these keys
    /// are already set when the constructor looks attributes up by name.
    /// </summary>
    private string sourceKey = ResourceStrings2.GetString(-923389985);
    private string labelKey = ResourceStrings2.GetString(-923390040);
    private string kindKey = ResourceStrings2.GetString(-923390077);
    private string tagKey = ResourceStrings2.GetString(-923390063);
    private string groupKey = ResourceStrings2.GetString(-923390112);
    private string ownerKey = ResourceStrings2.GetString(-923390096);
    private string commentKey = ResourceStrings2.GetString(-923390144);
    private string categoryKey = ResourceStrings2.GetString(-923390128);
    private string versionKey = ResourceStrings2.GetString(-923390174);
    private string authorKey = ResourceStrings2.GetString(-923390156);
    private string descriptionKey = ResourceStrings2.GetString(-923390202);
    private string nameKey = ResourceStrings2.GetString(-923390186);
    private string titleKey = ResourceStrings2.GetString(-923393818);

    /// <summary>
    /// A null element is still passed to the base and leaves every value null. Attributes not named
    /// by a key are ignored, and the order of the checks does not matter because each key writes
    /// only its own field.
    /// </summary>
    internal CadXmlAttributes(XmlElement a) : base(a)
    {
        if (a == null)
        {
            return;
        }

        if (a.Attributes[sourceKey] != null)
        {
            SetSource(a.Attributes[sourceKey].Value);
        }

        if (a.Attributes[labelKey] != null)
        {
            SetLabel(a.Attributes[labelKey].Value);
        }

        if (a.Attributes[kindKey] != null)
        {
            SetKind(a.Attributes[kindKey].Value);
        }

        if (a.Attributes[tagKey] != null)
        {
            SetTag(a.Attributes[tagKey].Value);
        }

        if (a.Attributes[groupKey] != null)
        {
            SetGroup(a.Attributes[groupKey].Value);
        }

        if (a.Attributes[ownerKey] != null)
        {
            SetOwner(a.Attributes[ownerKey].Value);
        }

        if (a.Attributes[commentKey] != null)
        {
            SetComment(a.Attributes[commentKey].Value);
        }

        if (a.Attributes[categoryKey] != null)
        {
            SetCategory(a.Attributes[categoryKey].Value);
        }

        if (a.Attributes[versionKey] != null)
        {
            SetVersion(a.Attributes[versionKey].Value);
        }

        if (a.Attributes[authorKey] != null)
        {
            SetAuthor(a.Attributes[authorKey].Value);
        }

        if (a.Attributes[descriptionKey] != null)
        {
            SetDescription(a.Attributes[descriptionKey].Value);
        }

        if (a.Attributes[nameKey] != null)
        {
            SetName(a.Attributes[nameKey].Value);
        }

        if (a.Attributes[titleKey] != null)
        {
            SetTitle(a.Attributes[titleKey].Value);
        }
    }

    /// <summary>
    /// Each getter returns what the constructor stored, or null for an attribute the element
    /// lacked.
    /// </summary>
    internal string GetName()
    {
        return name;
    }

    /// <summary>
    /// Setters are private, so values can only change while the constructor runs.
    /// </summary>
    private void SetName(string a)
    {
        name = a;
    }

    internal string GetTitle()
    {
        return title;
    }

    private void SetTitle(string a)
    {
        title = a;
    }

    internal string GetDescription()
    {
        return description;
    }

    private void SetDescription(string a)
    {
        description = a;
    }

    internal string GetAuthor()
    {
        return author;
    }

    private void SetAuthor(string a)
    {
        author = a;
    }

    internal string GetVersion()
    {
        return version;
    }

    private void SetVersion(string a)
    {
        version = a;
    }

    internal string GetCategory()
    {
        return category;
    }

    private void SetCategory(string a)
    {
        category = a;
    }

    internal string GetComment()
    {
        return comment;
    }

    private void SetComment(string a)
    {
        comment = a;
    }

    internal string GetOwner()
    {
        return owner;
    }

    private void SetOwner(string a)
    {
        owner = a;
    }

    internal string GetGroup()
    {
        return group;
    }

    private void SetGroup(string a)
    {
        group = a;
    }

    internal string GetTag()
    {
        return tag;
    }

    private void SetTag(string a)
    {
        tag = a;
    }

    internal string GetKind()
    {
        return kind;
    }

    private void SetKind(string a)
    {
        kind = a;
    }

    internal string GetSource()
    {
        return source;
    }

    private void SetSource(string a)
    {
        source = a;
    }

    internal string GetLabel()
    {
        return label;
    }

    private void SetLabel(string a)
    {
        label = a;
    }

    /// <summary>
    /// Double dispatch: the visitor's overload for this type does the work, and a null visitor is
    /// silently ignored.
    /// </summary>
    internal override void Apply(ObjectVisitor a)
    {
        if (a == null)
        {
            return;
        }

        a.Visit(this);
    }
}
