/*
 * Acts as an immutable value type around a LengthOrNormal, which FromRaw builds from a CssLength2.
 * The IStatusSource members report on that wrapped value. Equals, the == and != operators and
 * GetHashCode all delegate to it, so two instances are equal exactly when their wrapped values
 * compare equal with ==.
 */
using System;
using System.Diagnostics;

/// <exclude />
internal struct ObjectIdentifier2 : IStatusSource, IEquatable<ObjectIdentifier2>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly LengthOrNormal _value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ObjectIdentifier2 Empty;

    private ObjectIdentifier2(LengthOrNormal value)
    {
        _value = value;
    }

    public CssProperty Progress()
    {
        // Returns LetterSpacing whatever the wrapped value is.
        return CssProperty.LetterSpacing;
    }

    public bool IsBusy()
    {
        return _value.IsNormal();
    }

    public LengthOrNormal GetIdentifier()
    {
        return _value;
    }

    public string Status()
    {
        return _value.Describe();
    }

    public bool Equals(ObjectIdentifier2 other)
    {
        return _value == other._value;
    }

    public override bool Equals(object obj)
    {
        // Any object that is not an ObjectIdentifier2 gives false before the unboxing cast, so the
        // cast cannot fail.
        if (ValueValidator.IsNull(obj))
            return false;
        if (!(obj is ObjectIdentifier2))
            return false;
        return Equals((ObjectIdentifier2)obj);
    }

    public static bool operator ==(ObjectIdentifier2 left, ObjectIdentifier2 right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(ObjectIdentifier2 left, ObjectIdentifier2 right)
    {
        return !left.Equals(right);
    }

    public override int GetHashCode()
    {
        return _value.GetHashCode();
    }

    public static ObjectIdentifier2 FromRaw(CssLength2 raw)
    {
        return new ObjectIdentifier2(LengthOrNormal.Create(raw));
    }
}
