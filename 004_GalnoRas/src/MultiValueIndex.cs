/*
 * Indexes elements by the key each one returns from yij, keeping a list per key in a hashtable
 * plus a list of all elements in their original order. Find gives the first element for a key and
 * GetItemsFor all of them, while Count and GetItems cover every element, duplicates included.
 */
using System.Collections;

internal sealed class MultiValueIndex
{
    private readonly System.Collections.IList items;
    private readonly System.Collections.IDictionary index = EnvironmentHelpers.NewHashtable();

    public MultiValueIndex(
        System.Collections.ICollection elements)
    {
        foreach (axo element in elements)
        {
            opw attrName = element.yij();
            System.Collections.IList attribute = (System.Collections.IList)this.index[attrName];
            if (attribute == null)
            {
                // A new key gets its own list, and later elements with that key are appended, so
                // with A and B both under k, Find(k) returns A and Count() is 2.
                this.index[attrName] = attribute = EnvironmentHelpers.NewListWithCapacity(1);
            }

            attribute.Add(element);
        }

        this.items = EnvironmentHelpers.ListFromCollection(elements);
    }

    public axo Find(
		opw name)
    {
        System.Collections.IList attribute = (System.Collections.IList)this.index[name];
        if (attribute != null)
        {
            return (axo)attribute[0];
        }

        return null;
    }

    public int Count()
    {
        return this.items.Count;
    }

    public System.Collections.ICollection GetItems()
    {
        return EnvironmentHelpers.ListFromCollection(this.items);
    }

    public System.Collections.ICollection GetItemsFor(
		opw name)
    {
        System.Collections.IList attributes = (System.Collections.IList)this.index[name];
        if (attributes != null)
        {
            return EnvironmentHelpers.ListFromCollection(attributes);
        }

        return EnvironmentHelpers.NewList();
    }
}
