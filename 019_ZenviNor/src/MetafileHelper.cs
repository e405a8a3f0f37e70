/// <summary>
/// Two XML element handlers. Each supplies a name fetched from a resource string table by numeric
/// key. For a given XML element, each returns a single-item list whose node wraps that element.
/// </summary>
internal sealed class XmlElementReader2 : XmlElementHandler2 {
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetName() {
        return ResourceStrings2.GetString(-923390398);
    }
    internal override System.Collections.Generic.IEnumerable<ChildElementNode> CreateElements(System.Xml.XmlElement element) {
        System.Collections.Generic.List<ChildElementNode> result = new System.Collections.Generic.List<ChildElementNode>();
        result.Add(new NamedReferenceNode(element));
        return result;
    }
}
/// <summary>
/// This follows the same pattern through the ElementParser base, producing ListElementItem nodes.
/// </summary>
internal sealed class XmlListReader : ElementParser {
    [System.Runtime.CompilerServices.SpecialName]
    internal override string Name() {
        return ResourceStrings2.GetString(-923393958);
    }
    internal override System.Collections.Generic.IEnumerable<XmlElementNode> CreateElements(System.Xml.XmlElement element) {
        System.Collections.Generic.List<XmlElementNode> result = new System.Collections.Generic.List<XmlElementNode>();
        result.Add(new ListElementItem(element));
        return result;
    }
}
