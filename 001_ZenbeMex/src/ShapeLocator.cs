/*
 * An immutable value made of an owner and a start/end pair of unsigned positions. Equality
 * compares all three fields, and the hash is built from the same three, so equal values hash
 * alike. ToString formats owner, start and end with one format string.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ZenbeMex.XAttr;
using ZenbeMex.Saving;
using ZenbeMex.CustomXmlParts;
using ZenbeMex;

internal readonly struct ShapeLocator : System.IEquatable<ShapeLocator>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ValueFlags owner;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly uint start;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly uint end;

    public ShapeLocator( ValueFlags owner, uint start, uint end)
    {
        this.owner = owner;
        this.start = start;
        this.end = end;
    }

    public ValueFlags GetOwner()
    {
        return owner;
    }

    public uint GetStart()
    {
        return start;
    }

    public uint GetEnd()
    {
        return end;
    }

    public static bool operator == ( ShapeLocator left, ShapeLocator right)
    {
        return left.Equals( right);
    }

    public static bool operator != ( ShapeLocator left, ShapeLocator right)
    {
        return !left.Equals( right);
    }

    /// <summary>
    /// Returns false for null or for any boxed object that is not a ShapeLocator; otherwise it
    /// unboxes and uses the typed comparison.
    /// </summary>
    public override bool Equals( object obj)
    {
        if ((obj is ShapeLocator))
        {
            ShapeLocator other = ( ShapeLocator )obj;
            return Equals( other);
        }
        return false;
    }

    /// <summary>
    /// Compares owner first, then start, then end, and stops at the first difference; all three
    /// must match.
    /// </summary>
    public bool Equals( ShapeLocator other)
    {
        if (GetOwner().Equals( other.GetOwner()))
        {
            if (GetStart().Equals( other.GetStart()))
            {
                return GetEnd().Equals( other.GetEnd());
            }
        }
        return false;
    }

    /// <summary>
    /// Hashes the same three fields that Equals compares, which keeps the type usable as a
    /// dictionary or set key.
    /// </summary>
    public override int GetHashCode()
    {
        return HashHelper.ztj( GetOwner(),  GetStart(),  GetEnd());
    }

    public override string ToString()
    {
        return string.Format( StringTable.cgza(1246194052), GetOwner(),  GetStart(),  GetEnd());
    }
}
