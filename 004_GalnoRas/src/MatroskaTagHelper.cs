/*
 * Reads values out of a tree of container and leaf elements. Callers can lift container children
 * one level with FlattenElements, or collect matching containers to a depth limit with
 * FindDescendants. AddProperties then converts each leaf's typed value into a PropertyValue and
 * adds it to a package under the element's name. Containers and element kinds with no mapping
 * produce null and are skipped.
 */
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Video;

internal static class MatroskaTagHelper
{
    public static void AddProperties(MatroskaBasePackage package, List<ResourceItem> mkvTracks)
    {
        foreach (var track in mkvTracks)
        {
            var value = GetElementValue(track);
            // GetElementValue returns null for master elements and unmapped kinds, so those are
            // left out of the package.
            if (value == null)
            {
                continue;
            }
            package.Add(track.Name(), value);
        }
    }

    public static List<ResourceItem> FlattenElements(List<ResourceItem> list)
    {
        List<ResourceItem> result = new List<ResourceItem>();
        foreach (ResourceItem element in list)
        {
            // Only one level is flattened: a child that is itself a container is added as is, not
            // expanded further.
            if (element is ChildContainer element2)
            {
                result.AddRange(element2.Children());
            }
            else
            {
                result.Add(element);
            }
        }
        return result;
    }

    public static List<ChildContainer> FindDescendants(ChildContainer rootElement, long elementId, int maxDepth)
    {
        List<ChildContainer> result = new List<ChildContainer>();
        // The search starts at depth 0 and tests only descendants; the root itself is never
        // compared.
        FindDescendants(rootElement, elementId, maxDepth, 0, result);
        return result;
    }

    private static void FindDescendants(ChildContainer rootElement, long elementId, int maxDepth, int currentDepth, List<ChildContainer> result)
    {
        foreach (ResourceItem child in rootElement.Children())
        {
            if (!(child is ChildContainer childMasterElement))
            {
                continue;
            }
            // elementId is compared against each container's StartOffset().
            if (childMasterElement.StartOffset() == elementId)
            {
                result.Add(childMasterElement);
            }
            // With maxDepth 0, only the root's direct children are tested; with maxDepth 1,
            // grandchildren are also tested, and so on.
            if (currentDepth < maxDepth)
            {
                // A match does not stop the descent, so a matching container nested inside another
                // match is also collected.
                FindDescendants(childMasterElement, elementId, maxDepth, currentDepth + 1, result);
            }
        }
    }

    private static PropertyValue GetElementValue(ResourceItem element)
    {
        switch (element.Kind())
        {
            case ElementDataType.SignedInteger:
                return new PropertyValue(((Int64Handler)element).Compute());
            case ElementDataType.UnsignedInteger:
                return new PropertyValue((long)((UnsignedLongField)element).Compute());
            case ElementDataType.Float:
                return new PropertyValue(((FloatElement)element).Compute());
            case ElementDataType.String:
                return new PropertyValue(((StringElement)element).Compute());
            case ElementDataType.UnicodeString:
                return new PropertyValue(((Utf8TextFormat)element).Compute());
            case ElementDataType.Date:
                return new PropertyValue(((DateTimeValueConverter)element).Compute());
            case ElementDataType.Binary:
                return new PropertyValue(((BinaryValue)element).Compute());
            // Containers carry no value of their own; null makes AddProperties skip them.
            case ElementDataType.MasterElement:
                return null;
        }
        return null;
    }
}
