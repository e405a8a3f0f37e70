/*
 * Builds an attribute collection from a base attribute table, adding two entries from the caller's
 * parameters when the base table lacks them. Convert calls BuildAttributes, which works on a copy,
 * so the stored table stays unchanged between calls.
 */
using System;
using System.Collections;

internal sealed class AttributeTableBuilder : IDictionaryConverter
{
    private readonly IDictionary attributes;
    public AttributeTableBuilder()
    {
        attributes = EnvironmentHelpers.NewHashtable();
    }

    public AttributeTableBuilder(AttributeCollection3 collection)
    {
        // A null collection gives an empty base table, the same as the parameterless constructor.
        if (collection != null)
        {
            attributes = collection.ToDictionary();
        }
        else
        {
            attributes = EnvironmentHelpers.NewHashtable();
        }
    }

    protected IDictionary BuildAttributes(IDictionary parameters)
    {
        var dictionary = EnvironmentHelpers.HashtableFromDictionary(attributes);
        // Keys already in the base table win, and the parameter for such a key is never read.
        if (!dictionary.Contains(AttributeOids.bsfu))
        {
            ObjectIdentifier contentType = (ObjectIdentifier)parameters[AttributeIndex.ContentType];
            var dictionaryEntry = new NodePair3(AttributeOids.bsfu, new ElementList(contentType));
            dictionary[dictionaryEntry.Left()] = dictionaryEntry;
        }

        if (!dictionary.Contains(AttributeOids.bsfv))
        {
            byte[] array = (byte[])parameters[AttributeIndex.Digest];
            var dictionaryEntry2 = new NodePair3(AttributeOids.bsfv, new ElementList(new BinaryPartWriter(array)));
            dictionary[dictionaryEntry2.Left()] = dictionaryEntry2;
        }

        return dictionary;
    }

    public AttributeCollection3 Convert(IDictionary parameters)
    {
        var built = BuildAttributes(parameters);
        return new AttributeCollection3(built);
    }
}
