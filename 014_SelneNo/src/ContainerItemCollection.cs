/*
 * Checks layers before passing them to a group registry shared with one image. Adding, removing
 * and index lookup each require every layer to belong to the stored image by reference, and throw
 * otherwise. GetItems passes the group id straight to the registry with no checks. The private
 * parameterless constructor, marked for the serializer, leaves both serialized fields null.
 */
using System;
using SelneNo;

[Configuration(FormatKind.Binary)]
[LabelAttribute]
internal sealed class ContainerItemCollection
{
    [Serialized]
    private Image m_image;

    [Serialized]
    private GroupRegistry m_registry;

    [DefaultConstructor]
    private ContainerItemCollection()
    {
    }

    internal ContainerItemCollection(Image image, GroupRegistry registry)
    {
        this.m_image = image;
        this.m_registry = registry;
    }

    public short AddItems(PsdLayer[] layers)
    {
        if (layers == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522742461));
        }

        if (layers.Length < 1)
        {
            throw new ArgumentException(StringTable.GetString(1522742438), StringTable.GetString(1522743155));
        }

        // The whole array is checked before anything is registered, so a single layer from another
        // image rejects the group and nothing reaches the registry.
        foreach (PsdLayer layer in layers)
        {
            if (!object.ReferenceEquals(layer.Container, this.m_image))
            {
                throw new ArgumentException(StringTable.GetString(1522743140), StringTable.GetString(1522743082));
            }
        }

        return this.m_registry.RegisterGroup(layers);
    }

    public void RemoveItem(PsdLayer layer)
    {
        if (layer == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522743071));
        }

        if (!object.ReferenceEquals(layer.Container, this.m_image))
        {
            throw new ArgumentException(StringTable.GetString(1522743040), StringTable.GetString(1522743223));
        }

        this.m_registry.Unregister(layer);
    }

    public PsdLayer[] GetItems(short groupId)
    {
        return this.m_registry.GetGroup(groupId);
    }

    public short GetItemIndex(PsdLayer layer)
    {
        if (layer == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522743224));
        }

        if (!object.ReferenceEquals(layer.Container, this.m_image))
        {
            throw new ArgumentException(StringTable.GetString(1522743040), StringTable.GetString(1522743213));
        }

        return this.m_registry.GetIndex(layer);
    }
}
