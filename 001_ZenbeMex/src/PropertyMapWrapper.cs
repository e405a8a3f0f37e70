/*
 * Gives GetProperties either an existing ArgumentList or a list built from a string dictionary. In
 * the second case each entry becomes a ValueCollection2 pair of ResourceKey2 key and value,
 * gathered in dictionary order in an ItemList5 sized to the dictionary's count.
 */
using System.Collections.Generic;

internal sealed class PropertyMapWrapper : NodeBase2
{
    private readonly ArgumentList properties;

    public PropertyMapWrapper(ArgumentList list)
    {
        properties = list;
    }

    public PropertyMapWrapper(IDictionary<string, string> values)
    {
        ItemList5 items = new ItemList5(values.Count);
        foreach (KeyValuePair<string, string> item in values)
        {
            string key = item.Key;
            string value = item.Value;
            items.eivr(new ValueCollection2(new ResourceKey2(key), new ResourceKey2(value)));
        }
        properties = new ValueCollection2(items);
    }

    public override AsnObject GetProperties()
    {
        return properties;
    }
}
