/// <summary>
/// Element handler whose CreateNodes always returns a one-item list holding a DwfXmlElement that
/// wraps the given XML element. Its name comes from the resource string table.
/// </summary>
internal sealed class XmlItemReader : XmlElementHandler2 {
    internal override string GetName() {
        return ResourceStrings2.GetString(-923390424);
    }
    internal override System.Collections.Generic.IEnumerable<ChildElementNode> CreateNodes(System.Xml.XmlElement element) {
        System.Collections.Generic.List<ChildElementNode> nodes = new System.Collections.Generic.List<ChildElementNode>();
        nodes.Add((ChildElementNode)new DwfXmlElement(element));
        return nodes;
    }
}
