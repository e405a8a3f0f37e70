/*
 * Reads a material name from one attribute of an XML element and passes itself to the visitor in
 * Apply.
 */
using System.Xml;

internal sealed class ObjMaterialLink : ChildElementNode
{
    private string materialName;

    /// <summary>
    /// This field initializer runs before the constructor body, so the attribute lookup below can
    /// use it.
    /// </summary>
    private string attributeName = ResourceStrings2.GetString(-923391418);

    internal ObjMaterialLink(XmlElement element)
        : base(element)
    {
        // With a null element or a missing attribute, the material name stays null.
        if (element != null && element.Attributes[attributeName] != null)
        {
            SetMaterialName(element.Attributes[attributeName].Value);
        }
    }

    internal string GetMaterialName()
    {
        return materialName;
    }

    private void SetMaterialName(string value)
    {
        materialName = value;
    }

    internal override void Apply(ObjectVisitor visitor)
    {
        if (visitor != null)
        {
            visitor.Visit(this);
        }
    }
}
