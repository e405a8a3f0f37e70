/*
 * Holds a term made of an optional element list and a rest reference, built directly or parsed
 * from a set of one or two items tagged 0 and 1. GetIdentity writes the two parts back under the
 * same tags in a DER sequence, and ToString renders the rest text followed by the bracketed
 * element texts.
 */
using System;
using System.Text;

internal sealed class ArrayTerm : SerializableBase
{
    /// <summary>
    /// Rejects a rest reference that is null, whose aajr() is not 6, or whose named value is empty;
    /// elements may be null.
    /// </summary>
    public ArrayTerm(ElementList3 pReference, AreaReference pMember)
    {
        if (pMember == null || pMember.aajr() != 6 || ((INamedValue)pMember.aajs()).GetValue().Equals(string.Empty))
        {
            throw new ArgumentException(StringPool.Lookup(-188303086));
        }
        this.elements = pReference;
        this.rest = pMember;
    }

    /// <summary>
    /// Each item's GetCount() result serves as its tag: 0 parses the element list, 1 the rest
    /// reference, and any other value throws. A repeated tag overwrites the earlier part, and a
    /// part with no item stays null.
    /// </summary>
    private ArrayTerm(ElementSet pBound)
    {
        if (pBound.Count() < 1 || pBound.Count() > 2)
        {
            throw new ArgumentException(StringPool.Lookup(-188232360) + pBound.Count());
        }
        for (int i = 0; i != pBound.Count(); i++)
        {
            Source source = Source.Cast(pBound[i]);
            int tag = source.GetCount();
            if (tag != 0)
            {
                if (tag != 1)
                {
                    throw new ArgumentException(StringPool.Lookup(-188302931));
                }
                this.rest = AreaReference.aajr(source, true);
            }
            else
            {
                this.elements = ElementList3.FromSource(source, false);
            }
        }
    }

    /// <summary>
    /// Returns an existing instance as is and null for null; any other object is parsed as an
    /// element set and must then pass the private constructor's checks.
    /// </summary>
    public static ArrayTerm FromObject(object pOB)
    {
        if (pOB is ArrayTerm)
        {
            return (ArrayTerm)pOB;
        }
        if (pOB != null)
        {
            return new ArrayTerm(ElementSet.FromObject(pOB));
        }
        return null;
    }

    public ElementList3 GetElements()
    {
        return this.elements;
    }

    public AreaReference GetRest()
    {
        return this.rest;
    }

    public string GetRestText()
    {
        return ((INamedValue)this.rest.aajs()).GetValue();
    }

    public string[] GetElementTexts()
    {
        if (this.elements == null)
        {
            return new string[0];
        }
        AreaReference[] array = this.elements.CopyItems();
        string[] texts = new string[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            // Each item gives its named value when it has one, and its ToString text otherwise.
            SerializableBase item = array[i].aajs();
            if (item is INamedValue)
            {
                texts[i] = ((INamedValue)item).GetValue();
            }
            else
            {
                texts[i] = item.ToString();
            }
        }
        return texts;
    }

    public override Asn1Object GetIdentity()
    {
        ElementCollection collection = new ElementCollection();
        collection.xgz(false, 0, this.elements);
        collection.xgz(new AsnContextTag(true, 1, this.rest));
        return new DerSequence(collection);
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-188302963) + this.GetRestText() + StringPool.Lookup(-188302960));
        if (this.elements == null || this.elements.CopyItems().Length == 0)
        {
            stringBuilder.Append(StringPool.Lookup(-188303264));
        }
        else
        {
            string[] array = this.GetElementTexts();
            // The empty case is handled above, so index 0 exists here; texts a and b render as [a,
            // the pooled separator, then b].
            stringBuilder.Append('[').Append(array[0]);
            for (int i = 1; i < array.Length; i++)
            {
                stringBuilder.Append(StringPool.Lookup(-187749600)).Append(array[i]);
            }
            stringBuilder.Append(']');
        }
        return stringBuilder.ToString();
    }

    private readonly ElementList3 elements;

    private readonly AreaReference rest;
}
