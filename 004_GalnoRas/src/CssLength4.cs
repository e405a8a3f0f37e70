/*
 * Models the CSS height value as a small immutable struct in which a byte tag selects auto, a
 * concrete length, or one of the CSS-wide keywords inherit, initial and unset. Only the length tag
 * carries a CssLength2. Both constructors are private, so keyword values come from the static
 * fields and lengths come from FromLength. Revision renders the value as CSS text, which the
 * Serialize overloads pass to CssWriter under the property name. Equality and hashing compare the
 * tag and the length together.
 */
using System;
using System.Diagnostics;
using System.IO;

internal struct CssLength4 : IIdentityItem, IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<CssLength4>
{
    public const string Name = "height";

    /// <summary>
    /// The tag order matters because IsStable tests the keyword range 2 to 4 with two comparisons,
    /// so renumbering these changes that check.
    /// </summary>
    private const byte AutoKind = 0;
    private const byte LengthKind = 1;
    private const byte InheritKind = 2;
    private const byte InitialKind = 3;
    private const byte UnsetKind = 4;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 length;

    private CssLength4(byte kind)
    {
        this.kind = kind;
        // Keyword instances store CssLength2.Empty so that every instance of one keyword has the
        // same length for Equals and GetHashCode.
        length = CssLength2.Empty;
    }

    private CssLength4(CssLength2 length)
    {
        kind = LengthKind;
        this.length = length;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssLength4 Auto = new CssLength4(AutoKind);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssLength4 Inherit = new CssLength4(InheritKind);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssLength4 Initial = new CssLength4(InitialKind);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssLength4 Unset = new CssLength4(UnsetKind);

    public string Version()
    {
        return Name;
    }

    public bool IsDeprecated()
    {
        return false;
    }

    public ValueKind Origin()
    {
        return ValueKind.Height;
    }

    public bool HashKey()
    {
        return kind == AutoKind;
    }

    public bool IsStable()
    {
        // Auto (0) and length (1) fail this test, and any tag above 4 fails the next, so only
        // inherit, initial and unset return true.
        if (kind < InheritKind)
        {
            return false;
        }
        return kind <= UnsetKind;
    }

    public bool IsEqual()
    {
        return kind == LengthKind;
    }

    public CssLength2 Key()
    {
        // Callers must check IsEqual first, because any tag other than length throws here.
        if (!IsEqual())
        {
            throw new InvalidOperationException("Current value is not a length-defined");
        }
        return length;
    }

    public string Revision()
    {
        switch (kind)
        {
            case AutoKind:
                return "auto";
            case LengthKind:
                return length.ToString();
            case InheritKind:
                return "inherit";
            case InitialKind:
                return "initial";
            case UnsetKind:
                return "unset";
        }
        // Reached only when kind lies outside 0 to 4, which none of the private constructors sets.
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", kind));
    }

    public string Serialize(FormatOptions options)
    {
        return CssWriter.WriteDeclaration(Name, Revision(), options);
    }

    public void Serialize(FormatOptions options, TextWriter writer)
    {
        CssWriter.WriteDeclaration(Name, Revision(), options, writer);
    }

    public bool Equals(CssLength4 other)
    {
        if (kind != other.kind)
        {
            return false;
        }
        return length == other.length;
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // No overload takes IVersionedItem, so this call binds to Equals(object), which is true
        // only for a boxed CssLength4 with the same tag and length.
        return Equals(other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (!(obj is CssLength4))
        {
            return false;
        }
        return Equals((CssLength4)obj);
    }

    public override int GetHashCode()
    {
        // Hashes the same two fields that Equals compares, so equal values give equal hashes.
        return (kind.GetHashCode() * 397) ^ length.GetHashCode();
    }

    public static bool operator ==(CssLength4 left, CssLength4 right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(CssLength4 left, CssLength4 right)
    {
        return !left.Equals(right);
    }

    public static CssLength4 FromLength(CssLength2 length)
    {
        // A length whose GetUnit returns 0 is refused, and any other length becomes a
        // length-tagged value.
        if (length.GetUnit() == 0)
        {
            throw new ArgumentOutOfRangeException("length");
        }
        return new CssLength4(length);
    }
}
