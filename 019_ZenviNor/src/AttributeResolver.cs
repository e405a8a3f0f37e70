/// <summary>
/// Value read from an XML attribute
/// </summary>
internal abstract class AttributeResolver
{
    /// <summary>
    /// Value
    /// </summary>
    private NameValidator value;

    /// <summary>
    /// Gets attribute name
    /// </summary>
    /// <returns></returns>
    internal abstract string GetAttributeName();

    /// <summary>
    /// Try parse value
    /// </summary>
    /// <param name="attribute_value"></param>
    /// <param name="result_value"></param>
    /// <returns></returns>
    internal abstract bool TryResolve(string attribute_value, out NameValidator result_value);

    /// <summary>
    /// Gets value
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    internal NameValidator Resolve(System.Xml.XmlElement element)
    {
        // The value is loaded once and cached; while it stays null, each call tries again.
        if (value == null)
            LoadValue(element);
        return value;
    }

    /// <summary>
    /// Loads value
    /// </summary>
    /// <param name="element">Element</param>
    private void LoadValue(System.Xml.XmlElement element)
    {
        if (element == null)
            return;
        // A missing attribute or a failed parse leaves the value null instead of throwing.
        if (!element.HasAttribute(GetAttributeName()))
            return;
        NameValidator result;
        if (TryResolve(element.GetAttribute(GetAttributeName()), out result))
            value = result;
    }
}
