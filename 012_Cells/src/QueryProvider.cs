/*
 * Reads the attribute set of one container part and exposes it as two named command collections.
 * GetPrimaryItems and GetSecondaryItems walk the same attributes and keep only those whose
 * identity is an ElementSet. Each converts them differently, into CertificateData or DatedEntry.
 * When the part has no attribute set, each still builds its collection under the usual name, but
 * with no items.
 */
using System.Collections;

internal sealed class QueryProvider
{
    private readonly ContainerKey cachesPart;

    internal QueryProvider(ContainerKey buildInSlicerCachesPart)
    {
        cachesPart = buildInSlicerCachesPart;
    }

    public Command GetPrimaryItems()
    {
        AttributeSet2 attributes = cachesPart.GetAttributeSet();
        if (attributes != null)
        {
            // The list is sized to the full attribute count, even though identities that are not
            // ElementSet are skipped.
            IList list = StreamUtil.CreateListWithCapacity(attributes.GetCount());
            foreach (SerializableBase item in attributes)
            {
                object identity = item.GetIdentity();
                if (identity is ElementSet)
                {
                    list.Add(new CertificateData(Converter2.Convert(identity)));
                }
            }
            return CollectionFactory.Create(StringPool.Lookup(-187696530), new ListWrapper(list));
        }
        return CollectionFactory.Create(StringPool.Lookup(-187696530), new ListWrapper(StreamUtil.CreateArrayList()));
    }

    public Command GetSecondaryItems()
    {
        AttributeSet2 attributes = cachesPart.GetAttributeSet();
        if (attributes != null)
        {
            IList list = StreamUtil.CreateListWithCapacity(attributes.GetCount());
            foreach (SerializableBase item in attributes)
            {
                object identity = item.GetIdentity();
                if (identity is ElementSet)
                {
                    list.Add(new DatedEntry(Converter3.Convert(identity)));
                }
            }
            return CollectionFactory.Create(StringPool.Lookup(-188301078), new ListWrapper(list));
        }
        return CollectionFactory.Create(StringPool.Lookup(-188301078), new ListWrapper(StreamUtil.CreateArrayList()));
    }

    public ContainerKey Source()
    {
        return cachesPart;
    }
}
