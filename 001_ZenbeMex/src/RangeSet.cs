using System;
using System.Linq;

/// <summary>
/// Key over one or more segments that all share the first segment's start and length. Equality
/// covers the base key, start, length and the segments in order.
/// </summary>
internal sealed class RangeSet : KeyBase, IEquatable<RangeSet>
	{
	    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	    private readonly int start;

	    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	    private readonly int length;

	    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	    private readonly Segment2[] items;

	    /// <summary>Initializes a new instance of the <see cref="T:RangeSet" /> class.</summary>
	    public RangeSet(Segment2[] segments)
	        : this(segments, default(ResourceKind))
	    {
	    }

	    /// <summary>Initializes a new instance of the <see cref="T:RangeSet" /> class.</summary>
	    public RangeSet(Segment2[] segments, ResourceKind kind)
	        : base(KeyKind.RangeSet, kind)
	    {
	        // Segments must be non-null and non-empty, because the first segment supplies start
	        // and length.
	        Guard.dhlr(segments, StringTable.cgza(1247083293));
	        Guard.dhlr(segments.Length != 0, StringTable.cgza(1247083293), StringTable.cgza(1246196974));
	        this.start = segments[0].cidq();
	        this.length = segments[0].cidr();
	        // The array is kept as given, not copied, so later changes to it by the caller change
	        // this key and its hash.
	        this.items = segments;
	        // IsForeignSegment compares against start and length, so this check must stay after
	        // they are assigned.
	        Guard.dhls(segments.Any(this.IsForeignSegment), StringTable.cgza(1247083293), StringTable.cgza(1246196932));
	    }
	    
	    public int GetStart()
	    {
	        return this.start;
	    }
	    
	    public int GetLength()
	    {
	        return this.length;
	    }
	    
	    public Segment2[] GetItems()
	    {
	        return this.items;
	    }

	    /// <summary>Determines whether the specified object is equal to the current instance.</summary>
	    /// <returns>true if the specified object  is equal to the current instance; otherwise, false.</returns>
	    /// <param name="other">The object to compare with the current instance. </param><filterpriority>2</filterpriority>
	    public override bool Equals(KeyBase other)
	    {
	        var e = other as RangeSet; 
	        return e != null && this.Equals(e);
	    }

	    /// <summary>Determines whether the specified object is equal to the current instance.</summary>
	    /// <returns>true if the specified object  is equal to the current instance; otherwise, false.</returns>
	    /// <param name="other">The object to compare with the current instance. </param>
	    public bool Equals(RangeSet other)
	    {
	        if (other == null) return false;
	        if (this == other) return true;
	        // SequenceEqual compares element by element, so the same segments in a different order
	        // are not equal.
	        return base.Equals(other) && this.GetStart() == other.GetStart() && this.GetLength() == other.GetLength() && this.GetItems().SequenceEqual(other.GetItems());
	    }

	    /// <summary>
	    /// Determines whether the specified object is equal to the current instance.
	    /// </summary>
	    public override bool Equals(object other)
	    {
	        var e = other as RangeSet; 
	        return e != null && this.Equals(e);
	    }

	    /// <summary>
	    /// Serves as a hash function for a particular type.
	    /// </summary>
	    public override int GetHashCode()
	    {
	        // Hashes the same fields equality compares, so equal keys hash alike.
	        return HashHelper2.ztk(
	            this.bofu(),
	            this.GetStart(),
	            this.GetLength(),
	            this.GetItems());
	    }
	    
	    private bool IsForeignSegment(Segment2 segment)
	    {
	        // A segment counts as foreign when either its start or its length differs from the
	        // first segment's.
	        return segment.cidq() != this.GetStart() || !(segment.cidr() == this.GetLength());
	    }
	}
