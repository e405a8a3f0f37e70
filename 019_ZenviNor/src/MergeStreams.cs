/*
 * Loads items from one XML stream and applies each element read from a second stream to a child
 * collection, which then builds the merged array from the items.
 */
using System.Collections.Generic;
using System.IO;

internal static class MergeStreams {
    internal static XmlElementNode[] MergeStreams2(Stream itemsStream, Stream elementsStream) {
        // If either stream is null, the result is an empty array.
        if (itemsStream == null || elementsStream == null) {
            return new XmlElementNode[0];
        }
        XmlElementNode[] items = XmlItemLoader.LoadItems(itemsStream);
        IEnumerable<ChildElementNode> elements = XmlElementReader.ReadXmlElements(elementsStream);
        ChildCollection2 children = new ChildCollection2();
        foreach (ChildElementNode element in elements) {
            element.Apply(children);
        }
        // If the elements added no children, the loaded items are returned unchanged.
        if (!children.HasChildren()) {
            return items;
        }
        return children.BuildArray(items);
    }
};
