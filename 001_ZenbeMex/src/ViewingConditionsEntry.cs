/*
 * Immutable key holding two Vector3 points and an IlluminantKind, passed to the base as
 * KeyKind.ViewingConditions. Equality needs the base comparison to pass and all three fields to
 * match, and the hash mixes GetKey() with the same three fields.
 */
using System;
using System.Diagnostics;
using System.Numerics;

internal sealed class ViewingConditionsEntry : KeyBase, IEquatable<ViewingConditionsEntry>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Vector3 start;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Vector3 end;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IlluminantKind kind;

    /// <summary>
    /// Uses the default ChunkTag when none is given.
    /// </summary>
    public ViewingConditionsEntry(Vector3 start, Vector3 end, IlluminantKind kind)
      : this(start, end, kind, default(ChunkTag))
    {
    }

    public ViewingConditionsEntry(Vector3 start, Vector3 end, IlluminantKind kind, ChunkTag tag)
      : base(KeyKind.ViewingConditions, tag)
    {
        this.start = start;
        this.end = end;
        this.kind = kind;
    }

    public Vector3 Start()
    {
        return this.start;
    }

    public Vector3 End()
    {
        return this.end;
    }

    public IlluminantKind Kind()
    {
        return this.kind;
    }

    public override bool Equals(KeyBase other)
    {
        // Only a ViewingConditionsEntry can compare equal, so another KeyBase type never matches
        // this one.
        return other is ViewingConditionsEntry && this.Equals((ViewingConditionsEntry)other);
    }

    public bool Equals(ViewingConditionsEntry other)
    {
        if (other == null)
            return false;
        if (object.ReferenceEquals(this, other))
            return true;
        // Vector3.Equals compares each component with no tolerance, so points that differ only by
        // rounding make entries unequal.
        if (base.Equals((KeyBase)other) && this.Start().Equals(other.Start()) && this.End().Equals(other.End()))
            return this.Kind() == other.Kind();
        return false;
    }

    public override bool Equals(object other)
    {
        return other is ViewingConditionsEntry && this.Equals((ViewingConditionsEntry)other);
    }

    public override int GetHashCode()
    {
        return HashCombiner3.Combine<KeyKind, Vector3, Vector3, IlluminantKind>(this.GetKey(), this.Start(), this.End(), this.Kind());
    }
}
