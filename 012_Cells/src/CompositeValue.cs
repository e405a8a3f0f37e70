/*
 * Wraps a non-empty ordered array of Element3 entries and encodes it as a DER sequence through
 * GetIdentity. Instances come from an entry array, from a single entry, or from any object that
 * FromObject converts. The array is cloned on the way in and again in CopyEntries, so outside code
 * never holds the internal array.
 */
using System;
using System.Text;

internal sealed class CompositeValue : SerializableBase
{
    private readonly Element3[] entries;

    private CompositeValue(ElementSet list)
    {
        // An empty set is rejected here, so every instance built through FromObject holds at least
        // one entry.
        if (list.Count() < 1)
        {
            throw new ArgumentException(StringPool.Lookup(-188305706));
        }

        this.entries = new Element3[list.Count()];
        for (int i = 0; i < list.Count(); i++)
        {
            this.entries[i] = Element3.aglc(list[i]);
        }
    }

    public CompositeValue(Element3 point)
    {
        this.entries = new Element3[]
        {
            point
        };
    }

    public CompositeValue(Element3[] points)
    {
        this.entries = CompositeValue.CloneEntries(points);
    }

    private static Element3[] CloneEntries(Element3[] points)
    {
        // Array.Clone is shallow: the array is new, but its Element3 objects are shared.
        return (Element3[])points.Clone();
    }

    public static CompositeValue FromObject(object value)
    {
        // An existing instance comes back as the same object and null maps to null; only other
        // values go through conversion.
        if (value is CompositeValue result)
        {
            return result;
        }

        if (value == null)
        {
            return null;
        }

        return new CompositeValue(ElementSet.FromObject(value));
    }

    public static CompositeValue FromReference(AlertData javaObject)
    {
        return CompositeValue.FromObject(AlertData.bpae(javaObject, AlertData.bozs));
    }

    public Element3[] CopyEntries()
    {
        return CompositeValue.CloneEntries(this.entries);
    }

    public override Asn1Object GetIdentity()
    {
        SerializableBase[] need = this.entries;
        return new DerSequence(need);
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        string lineSeparator = StreamUtil.ayla;
        stringBuilder.Append(StringPool.Lookup(-188305738));
        stringBuilder.Append(lineSeparator);
        Element3[] array = this.entries;
        foreach (Element3 value in array)
        {
            stringBuilder.Append(StringPool.Lookup(-187745175));
            stringBuilder.Append(value);
            stringBuilder.Append(lineSeparator);
        }

        return stringBuilder.ToString();
    }
}
