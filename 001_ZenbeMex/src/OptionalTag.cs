/*
 * Wraps a tagged value in one of two forms: an explicit form that holds a position holder, or a
 * tag number paired with a base object. FromAny turns a node into this type by returning it as is,
 * wrapping a position holder, or reading the tag number and object from a source stream; any other
 * node gives null. zip builds the result from whichever form is set and throws when neither is.
 */
using System;

internal class OptionalTag : NodeBase2, Asn1Tagged
{
    /// <summary>
    /// Non-null only in the explicit form, and IsExplicit and zip test it to choose the form.
    /// </summary>
    private readonly IPositionHolder sequence;

    /// <summary>
    /// Set to -1 in the explicit form, where no tag number is kept.
    /// </summary>
    private readonly int tagNo;

    private readonly NodeBase2 baseObject;

    [Obsolete("Use 'GetInstance' from tagged object instead")]
    public OptionalTag(int contentObjDenotation, NodeBase2 existingElement)
    {
        this.sequence = null;
        this.tagNo = contentObjDenotation;
        this.baseObject = existingElement;
    }

    internal OptionalTag(OptionalTag p)
    {
        this.sequence = p.sequence;
        this.tagNo = p.tagNo;
        this.baseObject = p.baseObject;
    }

    public OptionalTag(IPositionHolder p)
    {
        // Only holders whose epdx() is 3 are accepted; any other value throws ArgumentException.
        if (p.epdx() != 3)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077907241), StringTable2.Lookup(-2077907219));
        }
        this.sequence = p;
        this.tagNo = -1;
        this.baseObject = null;
    }

    public static OptionalTag FromAny(NodeBase2 obj)
    {
        if (obj == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077927142));
        }
        OptionalTag result;
        if ((result = obj as OptionalTag) != null)
        {
            return result;
        }
        IPositionHolder result2;
        if ((result2 = IPositionHolder.epdw(obj)) != null)
        {
            return new OptionalTag(result2);
        }
        SourceStream source;
        // Both acex() and acey() must return true before the tag number and object are read.
        if ((source = SourceStream.acex(obj)) != null && source.acex() && source.acey())
        {
            return new OptionalTag(source.acfc(), source.acfe());
        }
        return null;
    }

    public virtual bool IsExplicit()
    {
        return this.sequence != null;
    }

    public virtual IPositionHolder GetSequence()
    {
        return this.sequence;
    }

    public virtual int GetTagNo()
    {
        return this.tagNo;
    }

    public virtual NodeBase2 GetBaseObject()
    {
        return this.baseObject;
    }

    public override AsnObject zip()
    {
        if (this.sequence != null)
        {
            return this.sequence.zip();
        }
        if (this.baseObject != null)
        {
            return new CurveFactory(true, this.tagNo, this.baseObject);
        }
        // Reached only when the obsolete constructor was given a null element, since the other
        // constructors set the sequence or copy an existing wrapper.
        throw new InvalidOperationException();
    }
}
