/*
 * Finds the NodeSerializer for a node or a tag name by scanning, in order, the list returned by a
 * shared static FilterFactory. The first serializer that matches wins, and null is returned when
 * none does. The list is fetched on first use and then cached per instance. The class also holds a
 * ByteArrayRegistry built around this instance, and a culture created from a decoded name.
 */
using System.Collections.Generic;
using System.Globalization;

internal class ItemLocatorBase
{
    private IList<NodeSerializer> serializers;
    private ByteArrayRegistry registry;
    public readonly CultureInfo Culture = new CultureInfo(StringTable.DecodeString(2109490347));

    protected ItemLocatorBase()
    {
        registry = new ByteArrayRegistry(this);
    }

    #region Data

    private static readonly FilterFactory factory = FilterFactory.Create();

    private IList<NodeSerializer> GetSerializers()
    {
        // Fetched on first use and kept for the life of the instance, so later changes from the
        // factory are not seen here.
        if (serializers == null)
        {
            serializers = factory.GetFilters();
        }

        return serializers;
    }

    public ByteArrayRegistry GetAccessor()
    {
        return registry;
    }

    public NodeSerializer FindItem(Aspose.Rendering.GarmenixNode node)
    {
        foreach (NodeSerializer item in GetSerializers())
        {
            if (item.Accepts(node))
            {
                return item;
            }
        }

        return null;
    }

    public NodeSerializer FindItemByName(string name)
    {
        foreach (var item in GetSerializers())
        {
            if (item.MatchesTag(name))
            {
                return item;
            }
        }

        return null;
    }
    #endregion
}
