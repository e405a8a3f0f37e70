/*
 * Wraps an XML element and copies three optional attributes into id, name and value; the attribute
 * names are looked up from resource strings. Accept passes the element to a writer's Collect and
 * does nothing for a null writer.
 */
using System.Xml;

internal sealed class DwfMetadataElement : XmlElementNode
{
    string id;
    string name;
    string value;
    /// <summary>
    /// Field initializers run before the constructor body, so these names are ready when the
    /// attributes are looked up.
    /// </summary>
    string idAttribute = ResourceStrings2.GetString(-923301175); string nameAttribute = ResourceStrings2.GetString(-923391395); string valueAttribute = ResourceStrings2.GetString(-923334613);

    internal DwfMetadataElement(XmlElement element) : base(element)
    {
        // A null element, or a missing attribute, leaves the matching fields null.
        if (element == null)
        {
            return;
        }
        if (element.Attributes[idAttribute] != null)
        {
            this.SetId(element.Attributes[idAttribute].Value);
        }
        if (element.Attributes[nameAttribute] != null)
        {
            this.SetName(element.Attributes[nameAttribute].Value);
        }
        if (element.Attributes[valueAttribute] != null)
        {
            this.SetValue(element.Attributes[valueAttribute].Value);
        }
    }
    internal string GetId()
    {
        return id;
    }

    void SetId(string text)
    {
        id = text;
    }
    internal string GetName()
    {
        return name;
    }

    void SetName(string text)
    {
        name = text;
    }
    internal string GetValue()
    {
        return value;
    }

    void SetValue(string text)
    {
        value = text;
    }
    internal override void Accept(IEntityWriter2 entityWriter)
    {
        if (entityWriter == null)
        {
            return;
        }
        entityWriter.Collect(this);
    }
}
