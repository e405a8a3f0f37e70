/*
 * Splits an EncodableSequence of 3 to 7 elements into named fields, reading left to right with a
 * moving index. A leading OctetStringWrapper is optional and defaults to one built from 0. Three
 * required elements follow, then an optional time value, an optional nested sequence of extra
 * items and an optional ByteValueEntry trailer, each recognized by its runtime type. Create and
 * CreateFrom are the factories, the getters return the parsed parts, and extra items are wrapped
 * again as EncodedPairSequence each time they are read.
 */
using System;
using System.Diagnostics;
internal sealed class SequenceObject:AsnEncodable
{
    /// <summary>
    /// Kept as given and returned by GetContent; the parsed fields are not written back into it.
    /// </summary>
    internal EncodableSequence sequence;
    internal OctetStringWrapper label;
    internal CssValueTerm entryName;
    internal IssuerName entryType;
    internal Asn1Time entryValue;
    internal Asn1Time optionalValue;
    internal EncodableSequence extraItems;
    internal Asn1Extension trailer;
    internal SequenceObject(EncodableSequence seq)
    {
        if(seq.GetCount()<3||seq.GetCount()>7)
        {
            throw(new ArgumentException("Bad sequence size: "+seq.GetCount()));
        }

        int index=0;
        sequence=seq;
        if(seq[index] is OctetStringWrapper)
        {
            label=OctetStringWrapper.FromObject(seq[index++]);
        }
        else
        {
            label=new OctetStringWrapper(0);
        }

        entryName=CssValueTerm.CreateFromObject(seq[index++]);
        entryType=IssuerName.adnk(seq[index++]);
        entryValue=Asn1Time.FromObject(seq[index++]);
        if(index<seq.GetCount())
        {
            // The optional time is taken only when the element's runtime type is one of these
            // three; otherwise the index stays where it is for the next checks.
            if(seq[index] is DateTimeValue||seq[index] is Asn1GeneralizedTime||seq[index] is Asn1Time)
            {
                optionalValue=Asn1Time.FromObject(seq[index++]);
            }
        }

        // Any element that is not a ByteValueEntry at this point is read as the extra-items
        // sequence.
        if(index<seq.GetCount()&&!(seq[index] is ByteValueEntry))
        {
            extraItems=EncodableSequence.FromObject(seq[index++]);
        }

        if(index<seq.GetCount()&&seq[index] is ByteValueEntry)
        {
            // The index is not advanced after the trailer. With every optional part present the
            // layout is label, name, type, value, time, extras, trailer, which is exactly the
            // 7-element maximum.
            trailer=Asn1Extension.anpr(seq[index]);
        }
    }

    public static SequenceObject CreateFrom(Asn1TaggedObject tagged,bool isExplicit)
    {
        return Create(EncodableSequence.FromParser(tagged,isExplicit));
    }

    public static SequenceObject Create(object obj)
    {
        SequenceObject result=obj as SequenceObject;
        // Null returns null, since result is null too, and an existing SequenceObject is returned
        // unchanged.
        if(obj==null||result!=null)
        {
            return result;
        }

        if(obj is EncodableSequence)
        {
            return new SequenceObject((EncodableSequence)obj);
        }

        throw(new ArgumentException("unknown object in factory: "+obj.GetType().Name,"obj"));
    }

    public int ComputeLength()
    {
        return label.ToBigInteger().ahaq()+1;
    }

    public OctetStringWrapper GetLabel()
    {
        return label;
    }

    public CssValueTerm GetEntryName()
    {
        return entryName;
    }

    public IssuerName GetEntryType()
    {
        return entryType;
    }

    public Asn1Time GetEntryValue()
    {
        return entryValue;
    }

    public Asn1Time GetOptionalValue()
    {
        return optionalValue;
    }

    public EncodedPairSequence[] GetExtraItems()
    {
        if(extraItems==null)
        {
            return(new EncodedPairSequence[0]);
        }

        EncodedPairSequence[] items;
        // A new array of new wrappers is built on every call, one per element of extraItems.
        items=new EncodedPairSequence[extraItems.GetCount()];
        for(int i=0;i<items.Length;i++)
        {
            items[i]=new EncodedPairSequence(EncodableSequence.FromObject(extraItems[i]));
        }

        return items;
    }

    public System.Collections.IEnumerable EnumerateExtraItems()
    {
        if(extraItems==null)
        {
            return EmptyEnumerable.bsdo;
        }

        return new WrappedEnumerable(extraItems);
    }

    public Asn1Extension GetTrailer()
    {
        return trailer;
    }

    public override PdfObject GetContent()
    {
        return sequence;
    }

    private sealed class WrappedEnumerable:System.Collections.IEnumerable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly System.Collections.IEnumerable inner;
        internal WrappedEnumerable(System.Collections.IEnumerable inner)
        {
            this.inner=inner;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return new WrappedEnumerator(inner.GetEnumerator());
        }

        internal sealed class WrappedEnumerator:System.Collections.IEnumerator
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly System.Collections.IEnumerator inner;
            internal WrappedEnumerator(System.Collections.IEnumerator inner)
            {
                this.inner=inner;
            }

            public bool MoveNext()
            {
                return inner.MoveNext();
            }

            public void Reset()
            {
                inner.Reset();
            }

            public object Current
            {
                get
                {
                    // Each read of Current builds a new wrapper, so two reads at the same position
                    // give distinct objects.
                    return new EncodedPairSequence(EncodableSequence.FromObject(inner.Current));
                }
            }
        }
    }
}
