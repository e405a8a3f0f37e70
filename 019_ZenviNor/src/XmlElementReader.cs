internal static class XmlElementReader
{
    internal static System.Collections.Generic.IEnumerable<ChildElementNode> ReadXmlElements(System.IO.Stream stream)
    {
        System.Collections.Generic.List<ChildElementNode> list = new System.Collections.Generic.List<ChildElementNode>();
        System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
        // With a null resolver, external entities and DTDs are not fetched while loading.
        xmlDocument.XmlResolver = null;
        xmlDocument.Load(stream);
        // Only children of the document's first node are read, so a leading declaration or comment
        // would become that node.
        System.Xml.XmlNode firstChild = xmlDocument.FirstChild;
        if (firstChild == null)
        {
            return list;
        }
        // Elements with no registered handler are skipped silently; a non-element child would make
        // this cast fail.
        foreach (System.Xml.XmlElement childNode in firstChild.ChildNodes)
        {
            if (XmlElementHandler2.TryGetHandler(childNode.LocalName, out XmlElementHandler2 handler))
            {
                foreach (ChildElementNode item in handler.__n3384237b0fa745cefa02158f(childNode))
                {
                    list.Add(item);
                }
            }
        }
        return list;
    }
}
