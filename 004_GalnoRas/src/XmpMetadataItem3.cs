/*
 * Wraps one XMP value together with the metadata container it belongs to. CollectValues walks the
 * child redactors depth first, building a path for each leaf and registering it in a collection
 * and a hash-keyed index; Redact writes a new value into the container for a leaf, or passes the
 * item down to every child of an array or named-value node.
 */
using System;
using GalnoRas.Redaction.Integration;

internal sealed class XmpMetadataItem3 : 
    MetadataRedactor
{
    private DraneZo.Metadata metadata;

    public XmpMetadataItem3(
        MetadataItem item,
        DraneZo.XmpValue value, DraneZo.Metadata metadata) : base(item, value)
    {
        this.SetMetadata(
			metadata);
    }

    public DraneZo.Metadata Metadata()
    {
        return metadata;
    }

    private void SetMetadata(DraneZo.Metadata value)
    {
        metadata = value;
    }

    public void CollectValues(
		MetadataCollection metadataCollection, 
		System.Collections.Generic.Dictionary<int, MetadataRedactor> referenceIndices, 
		string parentNamePrefix)
    {
        this.CollectValues(
			this, 
			metadataCollection, 
			referenceIndices, 
			parentNamePrefix);
    }

    private void CollectValues(MetadataRedactor schema, MetadataCollection metadataCollection, System.Collections.Generic.Dictionary<int, MetadataRedactor> referenceIndices, string parentNamePrefix)
    {
        foreach (MetadataRedactor metadata in schema.Children())
        {
            // Array children add "-Array" and their index, dictionary children add their key, and
            // others keep the prefix; the path grows with depth, so index 2 under -Dict["dc"]
            // gives -Dict["dc"]-Array2.
            string xpathString = parentNamePrefix;
            if (metadata is XmpMetadataItem2)
            {
                xpathString = xpathString + "-Array" + ((XmpMetadataItem2)metadata).GetIndex().ToString();
            }
            else if (metadata is XmpMetadataItem)
            {
                // The dash comes after the prefix. For example, prefix "" with key "dc" gives
                // -Dict["dc"].
                xpathString = string.Format("{0}-Dict[\"{1}\"]", xpathString, ((XmpMetadataItem)metadata).Key());
            }
            if (metadata.Children().Count == 0)
            {
                metadataCollection.Add(metadata.GetDictionaryKey() + xpathString, metadata.Item());
                var schemaHashCode = metadata.Item().GetHashCode();

                // A later leaf whose item has the same hash code replaces the earlier one, so each
                // hash points to the last leaf visited.
                if (referenceIndices.ContainsKey(schemaHashCode))
                {
                    referenceIndices[schemaHashCode] = metadata;
                }
                else
                {
                    referenceIndices.Add(schemaHashCode, metadata);
                }
            }
            else
            {
                this.CollectValues(metadata, metadataCollection, referenceIndices, xpathString);
            }
        }
    }

    public override void Redact(MetadataItem item)
    {
        if (Children().Count == 0)
        {
            // A leaf stores the item's actual value under its original name in the shared
            // container.
            this.Metadata()[item.OriginalName] = new DraneZo.XmpValue(item.ActualValue);
        }
        else if (XmpValue().IsArray || XmpValue().IsNamedValues)
        {
            foreach (MetadataRedactor child in Children())
            {
                child.Redact(item);
            }
        }
        else
        {
            // A node with children that is neither an array nor named values cannot be updated.
            throw new System.InvalidOperationException("This method requires a simple metadata item to update.");
        }
    }

    public void WriteItem(
		MetadataRedactor schema, 
		MetadataItem item)
    {
        this.Metadata()[Item().OriginalName] = XmpValue();
    }
}
