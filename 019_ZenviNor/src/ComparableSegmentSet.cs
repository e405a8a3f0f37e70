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
        // Equality needs the base check, the same owner, the same flags, and segment arrays that
        // are equal element by element.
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
        if ((obj.GetType() != this.GetType()))
        {
            return false;
        }
        return this.IsEqualTo(((ComparableSegmentSet)(obj)));
    }
    
    public override int GetHashCode()
    {
        unchecked {
            // The hash uses the array's identity, not its elements. Two instances that are equal
            // but hold separate arrays can hash differently, so they should not be mixed in hashed
            // collections.
            return ((((((base.GetHashCode() * 397) 
                        ^ ((this.owner != null) ? this.owner.GetHashCode() : 0)) * 397) 
                        ^ ((int)(this.flags))) * 397) 
                        ^ ((segments != null) ? segments.GetHashCode() : 0));
        }
    }
}
