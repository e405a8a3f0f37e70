/*
 * Reads up to five optional attributes of an XmlElement into string fields exposed through
 * internal getters, and passes itself to an IEntityWriter2 through Accept. The attribute names
 * come from ResourceStrings2 lookups in field initializers. C# runs those before the constructor
 * body, so the names are set when the body reads the attributes.
 */
using System.Xml;

internal sealed class XmlSettingsElement : XmlElementNode
{
    private string key;

    private string label;

    private string hint;

    private string alias;

    private string tag;

    private string keyAttribute = ResourceStrings2.GetString(-923391418);

    private string labelAttribute = ResourceStrings2.GetString(-923393886);

    private string hintAttribute = ResourceStrings2.GetString(-923393869);

    private string aliasAttribute = ResourceStrings2.GetString(-923393913);

    private string tagAttribute = ResourceStrings2.GetString(-923393908);

    internal XmlSettingsElement(XmlElement element) : base(element)
    {
        // A null element leaves every value null.
        if (element == null)
        {
            return;
        }

        // A missing attribute leaves its field null; a present but empty one gives an empty
        // string.
        if (element.Attributes[keyAttribute] != null)
        {
            SetKey(element.Attributes[keyAttribute].Value);
        }

        if (element.Attributes[labelAttribute] != null)
        {
            SetLabel(element.Attributes[labelAttribute].Value);
        }

        if (element.Attributes[hintAttribute] != null)
        {
            SetHint(element.Attributes[hintAttribute].Value);
        }

        if (element.Attributes[aliasAttribute] != null)
        {
            SetAlias(element.Attributes[aliasAttribute].Value);
            // Alias fills hint only after the hint attribute was read, and only when hint is null
            // or empty and alias is not. So hint="" with alias="x" gives hint "x", while a
            // nonempty hint is kept.
            if (string.IsNullOrEmpty(GetHint()) && !string.IsNullOrEmpty(GetAlias()))
            {
                SetHint(GetAlias());
            }
        }

        if (element.Attributes[tagAttribute] != null)
        {
            SetTag(element.Attributes[tagAttribute].Value);
        }
    }

    internal string GetKey()
    {
        return key;
    }

    private void SetKey(string value)
    {
        key = value;
    }

    internal string GetLabel()
    {
        return label;
    }

    private void SetLabel(string value)
    {
        label = value;
    }

    internal string GetHint()
    {
        return hint;
    }

    private void SetHint(string value)
    {
        hint = value;
    }

    internal string GetAlias()
    {
        return alias;
    }

    private void SetAlias(string value)
    {
        alias = value;
    }

    internal string GetTag()
    {
        return tag;
    }

    private void SetTag(string value)
    {
        tag = value;
    }

    internal override void Accept(IEntityWriter2 handler)
    {
        // A null handler is skipped.
        handler?.Collect(this);
    }
}
