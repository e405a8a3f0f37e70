/*
 * Builds an attribute collection by copying a base set of attributes and adding content type,
 * signing time and message digest from the call's parameters where the base set lacks them. The
 * base set comes from the constructor and is empty when no collection or a null one is given. It
 * is never changed, because each Convert call works on a fresh Hashtable copy.
 */
using System;
using System.Collections;

internal sealed class MetadataPropertyCollection : IDictionaryConverter
{
    private readonly IDictionary baseAttributes;

    public MetadataPropertyCollection()
    {
        this.baseAttributes = EnvironmentHelpers.NewHashtable();
    }

    public MetadataPropertyCollection(AttributeCollection3 attributes)
    {
        if (attributes != null)
        {
            this.baseAttributes = attributes.ToDictionary();
            return;
        }
        this.baseAttributes = EnvironmentHelpers.NewHashtable();
    }

    protected Hashtable MergeProperties(IDictionary parameters)
    {
        Hashtable hashtable = new Hashtable(this.baseAttributes);
        this.AddDefaultAttributes(parameters, hashtable);
        return hashtable;
    }

    private void AddDefaultAttributes(IDictionary parameters, IDictionary table)
    {
        // Content type is added only when the parameters carry one, and an entry already in the
        // table takes priority.
        if (parameters.Contains(AttributeIndex.ContentType) && !table.Contains(AttributeOids.ContentType))
        {
            ObjectIdentifier contentType = (ObjectIdentifier)parameters[AttributeIndex.ContentType];
            NodePair3 contentTypeAttribute = new NodePair3(AttributeOids.ContentType, new ElementList(contentType));
            table[contentTypeAttribute.Left()] = contentTypeAttribute;
        }
        if (!table.Contains(AttributeOids.SigningTime))
        {
            // The signing time is read from the clock, in UTC, on each Convert call, unless the
            // base set already holds a signing time.
            NodePair3 signingTimeAttribute = new NodePair3(AttributeOids.SigningTime, new ElementList(new Asn1Time2(DateTime.UtcNow)));
            table[signingTimeAttribute.Left()] = signingTimeAttribute;
        }
        if (!table.Contains(AttributeOids.MessageDigest))
        {
            // The digest bytes are taken from the parameters for every call whose table has no
            // message digest yet.
            byte[] digest = (byte[])parameters[AttributeIndex.Digest];
            NodePair3 digestAttribute = new NodePair3(AttributeOids.MessageDigest, new ElementList(new BinaryPartWriter(digest)));
            table[digestAttribute.Left()] = digestAttribute;
        }
    }

    public AttributeCollection3 Convert(IDictionary parameters)
    {
        IDictionary merged = this.MergeProperties(parameters);
        return new AttributeCollection3(merged);
    }
}
