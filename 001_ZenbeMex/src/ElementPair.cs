/*
 * Holds a two-part ASN.1 value: a required ParameterSpec and an optional SecondaryRecord. It is
 * parsed from a sequence of one or two elements, either directly or through a tagged object, and
 * Encode writes it back as a DER sequence in the same order. FromObject reuses existing instances
 * and builds new ones only from sequence-shaped input.
 */
using System;
using ZenbeMex;

internal sealed class ElementPair : Asn1Encodable
{
    private readonly ParameterSpec m_modifiedTime;
    private readonly SecondaryRecord m_name;

    /// <summary>
    /// Accepts only one- or two-element sequences and throws ArgumentException for any other count.
    /// With one element the second component stays null.
    /// </summary>
    private ElementPair(Asn1Sequence seq)
    {
        int count = seq.Count;
        if ((count < 1) || (count > 2))
        {
            throw new ArgumentException("Bad sequence size: " + count, nameof(seq));
        }

        this.m_modifiedTime = ParameterSpec.GetInstance(seq[0]);

        if (count > 1)
        {
            this.m_name = SecondaryRecord.GetInstance(seq[1]);
        }
    }

    public ElementPair(ParameterSpec p2) : this(p2, null)
    {
    }

    /// <summary>
    /// The first component is mandatory; the second may be null and is then left out of the
    /// encoding.
    /// </summary>
    public ElementPair(ParameterSpec p1, SecondaryRecord p3)
    {
        if (p1 == null)
        {
            throw new ArgumentNullException(nameof(p1));
        }
        this.m_modifiedTime = p1;
        this.m_name = p3;
    }

    /// <summary>
    /// Null maps to null, and an existing ElementPair is returned as is. Anything else goes through
    /// Asn1Sequence.GetInstance, so its size checks apply.
    /// </summary>
    public static ElementPair FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }

        if (obj is ElementPair member)
        {
            return member;
        }

        return new ElementPair(Asn1Sequence.GetInstance(obj));
    }

    public static ElementPair FromRecord(Source2 taggedObject, bool declaredExplicit)
    {
        return new ElementPair(Asn1Sequence.GetInstance(taggedObject, declaredExplicit));
    }

    public static ElementPair FromRecordRaw(Source2 taggedObject, bool isExplicit)
    {
        return new ElementPair(Asn1Sequence.GetInstanceRaw(taggedObject, isExplicit));
    }

    public ParameterSpec GetPrimary()
    {
        return this.m_modifiedTime;
    }

    public SecondaryRecord GetSecondary()
    {
        return this.m_name;
    }

    public override Asn1Object Encode()
    {
        Asn1Vector seq = new Asn1Vector(2);
        seq.Add(this.m_modifiedTime);
        // AddOptional is used because the second component may be null, matching the one-or-two
        // element shape the parser accepts.
        seq.AddOptional(this.m_name);
        return new DerSequence(seq);
    }
}
