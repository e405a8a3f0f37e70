/*
 * Holds two Converter2 values and maps them to and from a DerSequence of elements numbered 0 and
 * 1. FromObject returns null or an existing instance unchanged and parses an ElementSet through
 * the private constructor. GetIdentity writes the pair back with the same numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class Deserializer : SerializableBase
{
    private Converter2 first;

    private Converter2 second;

    /// <summary>
    /// Accepts one or two elements. The number from GetCount selects the field each element fills.
    /// A field with no matching element stays null, and a repeated number overwrites the earlier
    /// value.
    /// </summary>
    private Deserializer(ElementSet elements)
    {
        if (elements.Count() != 1 && elements.Count() != 2)
            throw new ArgumentException("Invalid series delta array length: " + elements.Count(), "values");
        IEnumerator enumerator = elements.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                Source source = Source.Cast(current);
                if (source.GetCount() == 0)
                {
                    first = Converter2.bfnw(source, true);
                }
                else if (source.GetCount() == 1)
                {
                    second = Converter2.bfnw(source, true);
                }
                else
                {
                    int field = source.GetCount();
                    throw new ArgumentException("Invalid series delta array field: " + field);
                }
            }
        }
        finally
        {
            IDisposable disposable = enumerator as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }
    }

    public Deserializer(Converter2 first, Converter2 second)
    {
        this.first = first;
        this.second = second;
    }

    public static Deserializer FromObject(object obj)
    {
        // Any type other than null, Deserializer or ElementSet is rejected with an
        // ArgumentException.
        if (obj == null || obj is Deserializer)
            return (Deserializer)obj;
        if (obj is ElementSet)
            return new Deserializer((ElementSet)obj);
        throw new ArgumentException("Unknown object in 'AcmsSeriesMetaData.GetInstance': " + StreamUtil.GetTypeName(obj), "obj");
    }

    public override Asn1Object GetIdentity()
    {
        ElementCollection collection = new ElementCollection();
        // The numbers 0 and 1 passed to xgz match the numbers the private constructor reads, so a
        // parsed instance writes back with the same layout.
        collection.xgz(true, 0, first);
        collection.xgz(true, 1, second);
        return new DerSequence(collection);
    }

    public Converter2 GetFirst()
    {
        return first;
    }

    public Converter2 GetSecond()
    {
        return second;
    }
}
