/*
 * Presents a collection of objects as rows whose columns are the given property descriptors.
 * HasValue advances one shared enumerator, and the indexer and GetValue read a property of the
 * object it currently points at. HasValue must therefore return true before any value is read, and
 * Clear restarts the pass by taking a new enumerator.
 */
#nullable enable
using System;
using System.Collections;
using System.ComponentModel;

internal sealed class BindableRowList : IArgumentSource
{
    internal string[] UpperNames;
    internal ICollection Source;

    private Hashtable propertyMap;
    private IEnumerator enumerator;
    private PropertyDescriptorCollection properties;

    internal BindableRowList(ICollection source, PropertyDescriptorCollection descriptors, object tag)
    {
        this.Source = source;
        this.properties = descriptors;
        // GetNames reports the names in upper case, in the same order as the descriptors and the
        // indexer.
        this.UpperNames = new string[this.properties.Count];
        this.propertyMap = new Hashtable(this.properties.Count);

        for (int index = 0; index < descriptors.Count; index++)
        {
            this.UpperNames[index] = descriptors[index].Name.ToUpper();
            // Keyed by the original-case name; GetValue also accepts the names in UpperNames. A
            // duplicate name makes Add throw.
            this.propertyMap.Add(descriptors[index].Name, descriptors[index]);
        }

        this.enumerator = this.Source.GetEnumerator();
    }

    public string[] GetNames() { return UpperNames; }

    public int GetCount() { return Source.Count; }

    public void Clear()
    {
        enumerator = Source.GetEnumerator();
    }

    public object this[int index]
    {
        get
        {
            return properties[index].GetValue(enumerator.Current);
        }
    }

    public object GetValue(string name)
    {
        // The exact original-case name is tried first, then an exact match against the upper-case
        // names. So "Price" and "PRICE" both resolve but "price" finds neither. An unknown name
        // leaves entry null and ends in a NullReferenceException.
        object? entry = propertyMap[name];
        if (entry is null)
        {
            int index = Array.IndexOf(UpperNames, name);
            if (index >= 0)
                entry = properties[index];
        }
        return ((PropertyDescriptor)entry!).GetValue(enumerator.Current);
    }

    public bool HasValue()
    {
        if (enumerator is null)
            return false;
        return enumerator.MoveNext();
    }
}
