/*
 * Groups CAD attributes into embedded-object entries, each a DataRegistry whose DataList holds the
 * attributes read after a Cad101 marker.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed class EmbeddedObjectContainer
{
    private List<DataRegistry> embeddedObjects;

    public EmbeddedObjectContainer()
    {
        embeddedObjects = new List<DataRegistry>();
    }

    public List<DataRegistry> EmbeddedObjects
    {
        get
        {
            EmbeddedObjectContainer self = this;
            return self.embeddedObjects;
        }

        set
        {
            embeddedObjects = value;
        }
    }

    internal CadAttribute ReadEmbeddedObjects(IPaintSource source, CadAttribute attribute)
    {
        DataRegistry current = null;
        // Stops at Cad100 or group code 0 and returns that attribute unconsumed, so the caller can
        // continue from it. Attributes seen before the first Cad101 have no entry and are dropped,
        // and the Cad101 markers themselves are not stored.
        while (attribute.Attribute != CadGroupCode.Cad100 && (int)attribute.Attribute != 0)
        {
            if (attribute.Attribute == CadGroupCode.Cad101)
            {
                current = new DataRegistry();
                embeddedObjects.Add(current);
            }
            else if (current != null)
            {
                current.DataList.Add(attribute);
            }
            attribute = source.GetFirstColor();
        }
        return attribute;
    }
}
