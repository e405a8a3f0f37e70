/// <summary>
/// Wraps an XmlElement and copies its transform, viewBox and preserveAspectRatio attribute values
/// into strings when they are present. Apply passes a visitor to this node first and then,
/// depth-first, to each child node.
/// </summary>
internal sealed class DwfXmlElement : ChildElementNode
{
    private string transformValue;
    private string viewBoxValue;
    private string aspectRatioValue;
    /// <summary>
    /// These attribute names are looked up in the constructor; an absent attribute leaves its value
    /// null.
    /// </summary>
    private string transformAttribute = "transform";
    private string viewBoxAttribute = "viewBox";
    private string aspectRatioAttribute = "preserveAspectRatio";

    internal DwfXmlElement(System.Xml.XmlElement element) : base(element)
    {
        if (element == null)
        {
            return;
        }
        if (element.Attributes[transformAttribute] != null)
        {
            SetTransform(element.Attributes[transformAttribute].Value);
        }
        if (element.Attributes[viewBoxAttribute] != null)
        {
            SetViewBox(element.Attributes[viewBoxAttribute].Value);
        }
        if (element.Attributes[aspectRatioAttribute] != null)
        {
            SetAspectRatio(element.Attributes[aspectRatioAttribute].Value);
        }
    }

    /// <summary>
    /// Returns the transform attribute value despite the method name; likewise, GetLabel returns
    /// viewBox and GetSource returns preserveAspectRatio.
    /// </summary>
    internal string GetId()
    {
        return transformValue;
    }

    private void SetTransform(string value)
    {
        transformValue = value;
    }

    internal string GetLabel()
    {
        return viewBoxValue;
    }

    private void SetViewBox(string value)
    {
        viewBoxValue = value;
    }

    internal string GetSource()
    {
        return aspectRatioValue;
    }

    private void SetAspectRatio(string value)
    {
        aspectRatioValue = value;
    }

    internal override void Apply(ObjectVisitor visitor)
    {
        // A null visitor skips this node and all of its children.
        if (visitor == null)
        {
            return;
        }
        visitor.Visit(this);
        foreach (ChildElementNode child in GetChildren())
        {
            child.Apply(visitor);
        }
    }
}
