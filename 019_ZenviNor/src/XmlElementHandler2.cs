/*
 * Looks up one of twelve fixed handler instances by the name each one reports. Each handler turns
 * an XML root element into a sequence of child nodes through ReadSection.
 */
using System.Collections.Generic;
using System.Xml;

internal abstract class XmlElementHandler2
{
    /// <summary>
    /// Built once with the class, so every lookup shares these same instances.
    /// </summary>
    static XmlElementHandler2[] handlers = new XmlElementHandler2[]
    {
        new ChildElementReader3(),
        new ChildElementReader2(),
        new ElementItemProvider(),
        new NestedXmlParser(),
        new XmlItemFactory(),
        new LayerHandler(),
        new XmlItemReader(),
        new XmlChildReader(),
        new XmlElementsReader(),
        new XmlEntryEnumerator(),
        new XmlItemCollector(),
        new XmlElementReader2()
    };

    /// <summary>
    /// Searches in array order and returns the first handler whose name matches exactly, with
    /// case-sensitive ordinal comparison. When nothing matches, handler is null and the result is
    /// false.
    /// </summary>
    internal static bool TryGetHandler(string name, out XmlElementHandler2 handler)
    {
        handler = null;
        foreach (XmlElementHandler2 h in handlers)
        {
            if (h.GetName() == name)
            {
                handler = h;
                return true;
            }
        }

        return false;
    }

    internal abstract string GetName();
    internal abstract IEnumerable<ChildElementNode> ReadSection(XmlElement root);
}
