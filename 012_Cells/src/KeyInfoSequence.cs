/*
 * Holds the seven parts of an ASN.1 sequence and converts both ways: the ElementSet constructor
 * reads them in order, recognising two optional attribute sets by their being Source objects, and
 * GetIdentity writes them back into a DerSequence in the same order. FromObject accepts an
 * existing instance or an ElementSet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal sealed class KeyInfoSequence : SerializableBase
{
    private Header header;
    private ParameterSpec parameters;
    private Algorithm algorithm;
    private AttributeSet2 prefixTag;    // Optional
    private Algorithm signature;
    private BlobValue extensions;
    private AttributeSet2 suffixTag;   // Optional

    public KeyInfoSequence(Header header, ParameterSpec parameters, Algorithm algorithm, AttributeSet2 prefixTag, Algorithm signature,
        BlobValue extensions, AttributeSet2 suffixTag)
    {
        this.header = header;
        this.parameters = parameters;
        this.algorithm = algorithm;
        this.prefixTag = prefixTag;
        this.signature = signature;
        this.extensions = extensions;
        this.suffixTag = suffixTag;
    }

    /// <summary>
    /// The first three elements and the extensions are read without checking MoveNext's result;
    /// only the trailing element checks it.
    /// </summary>
    public KeyInfoSequence(ElementSet seq)
    {
        IEnumerator e = seq.GetEnumerator();

        e.MoveNext();
        header = (Header)e.Current;

        e.MoveNext();
        parameters = ParameterSpec.bhpb(e.Current);

        e.MoveNext();
        algorithm = Algorithm.CreateFromObject(e.Current);

        // The fourth element is the optional prefix set only when it is a Source, and then the
        // signature is the fifth; otherwise the fourth element is the signature and prefixTag is
        // null.
        e.MoveNext();
        object obj = e.Current;
        if (obj is Source)
        {
            prefixTag = AttributeSet2.FromAsn1((Source)obj, false);
            e.MoveNext();
            signature = Algorithm.CreateFromObject(e.Current);
        }
        else
        {
            prefixTag = null;
            signature = Algorithm.CreateFromObject(obj);
        }

        e.MoveNext();
        extensions = BlobValue.FromObject(e.Current);

        // Anything left after the extensions is cast to Source as the suffix set; nothing left
        // gives null.
        if (e.MoveNext())
        {
            suffixTag = AttributeSet2.FromAsn1((Source)e.Current, false);
        }
        else
        {
            suffixTag = null;
        }
    }

    public static KeyInfoSequence FromObject(object a)
    {
        if (a is KeyInfoSequence c)
        {
            return c;
        }
        else if (a is ElementSet seq)
        {
            return new KeyInfoSequence(seq);
        }

        // Any other input raises ArgumentException with the input's type name appended to the
        // message.
        throw new ArgumentException(StringPool.Lookup(-188232898) + StreamUtil.GetTypeName(a), StringPool.Lookup(-188346355));
    }

    public Header GetAlgorithm()
    {
        return this.header;
    }

    public ParameterSpec GetParameters()
    {
        return this.parameters;
    }

    public AttributeSet2 GetPrefixTag()
    {
        return this.prefixTag;
    }

    public Algorithm GetPublicKey()
    {
        return this.algorithm;
    }

    public BlobValue GetExtensions()
    {
        return this.extensions;
    }

    public Algorithm GetSignature()
    {
        return this.signature;
    }

    public AttributeSet2 GetSuffixTag()
    {
        return this.suffixTag;
    }

    /// <summary>
    /// Required fields go in the order the constructor reads them, and the optional sets pass
    /// through xgz with 0 before the signature and with 1 at the end.
    /// </summary>
    public override Asn1Object GetIdentity()
    {
        ElementCollection a = new ElementCollection(new SerializableBase[] { this.header, this.parameters, this.algorithm });

        a.xgz(false, 0, (SerializableBase)this.prefixTag);
        a.xgz(new SerializableBase[] { this.signature, this.extensions });
        a.xgz(false, 1, (SerializableBase)this.suffixTag);

        return new DerSequence(a);
    }
}
