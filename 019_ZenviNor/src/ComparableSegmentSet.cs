/*
 * Holds an owner, a flag word and an array of integer points, and gives the set value equality.
 * Two instances are equal when they have the same runtime type, pass the ctad check, and have
 * equal owners, equal flags and arrays that TextLayout2.ArraysEqual accepts. The hash mixes the
 * base hash with the same three fields.
 */
using System;


internal sealed class ComparableSegmentSet : StyleBase2
{
    private GridBox owner;
    private uint flags;
    private IntegerPoint[] segments;
    
    internal GridBox GetOwner()
    {
        return this.owner;
    }
    
    internal void SetOwner(GridBox value)
    {
        this.owner = value;
    }
    
    internal uint GetFlags()
    {
        return this.flags;
    }
    
    internal void SetFlags(uint value)
    {
        this.flags = value;
    }
    
    internal IntegerPoint[] GetSegments()
    {
        return this.segments;
    }
    
    internal void SetSegments(IntegerPoint[] value)
    {
        this.segments = value;
    }
    
    protected bool IsEqualTo(ComparableSegmentSet other)
    {
        // ctad is checked first. Owners are compared with object.Equals, so two null owners count
        // as equal.
        return ((ctad(other)) 
                    && ((global::System.Object.Equals(this.owner, other.owner)) 
                    && ((this.flags == other.flags) 
                    && TextLayout2.ArraysEqual<IntegerPoint>(this.segments, other.segments))));
    }
    
    public override bool Equals(object obj)
    {
        if ((obj == null))
        {
            return false;
        }
        if (((object)this == obj))
        {
            return true;
        }
        // The runtime types must match exactly, so an object of any other type is never equal,
        // even one that could be cast.
        if ((obj.GetType() != this.GetType()))
        {
            return false;
        }
        return this.IsEqualTo(((ComparableSegmentSet)(obj)));
    }
    
    public override int GetHashCode()
    {
        // unchecked lets the multiply-by-397 and xor chain wrap on overflow instead of throwing. A
        // null owner contributes 0.
        unchecked {
            // The hash uses the array's elements, so instances that are equal hash alike even
            // when they hold separate arrays.
            return ((((((base.GetHashCode() * 397) 
                        ^ ((this.owner != null) ? this.owner.GetHashCode() : 0)) * 397) 
                        ^ ((int)(this.flags))) * 397) 
                        ^ ArrayHelper.GetArrayHashCode(segments));
        }
    }
}
