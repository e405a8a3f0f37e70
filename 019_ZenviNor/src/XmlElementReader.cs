internal static class XmlElementReader
{
    internal static System.Collections.Generic.IEnumerable<ChildElementNode> ReadXmlElements(System.IO.Stream stream)
    {
        System.Collections.Generic.List<ChildElementNode> list = new System.Collections.Generic.List<ChildElementNode>();
        System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
        // With a null resolver, external entities and DTDs are not fetched while loading.
        xmlDocument.XmlResolver = null;
        xmlDocument.Load(stream);
        // Only children of the document's root element are read.
        System.Xml.XmlNode firstChild = xmlDocument.DocumentElement;
        if (firstChild == null)
        {
            return list;
        }
        // Elements with no registered handler are skipped silently; non-element children are
        // skipped as well.
        foreach (System.Xml.XmlElement childNode in System.Linq.Enumerable.OfType<System.Xml.XmlElement>(firstChild.ChildNodes))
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
