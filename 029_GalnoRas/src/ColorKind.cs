/*
 * Defines a two-valued font reference that is compared only by its byte code. Exactly two
 * instances exist, Black (code 0) and White (code 1), because the constructor is private. Each
 * instance maps to one of two namespace strings, and the family name is that string with a short
 * prefix.
 */
using System;

internal readonly struct ColorKind : IStyleToken, IFontReference, IEquatable<IFontReference>, IEquatable<ColorKind>
{
    internal static readonly ColorKind Black = new ColorKind(0);
    internal static readonly ColorKind White = new ColorKind(1);

    private readonly byte code;

    public string GetFamilyName() => "om:" + GetStyleName();

    /// <summary>
    /// A non-zero code (White) gets the first namespace string, and code 0 (Black) gets the second.
    /// </summary>
    public string GetStyleName()
    {
        if (code != 0)
        {
            return "http://usefulinc.com/ns/doap#";
        }

        return "http://viewer-ns.example/ns/viewer#";
    }

    public bool Equals(ColorKind other)
    {
        return code == other.code;
    }

    /// <summary>
    /// Returns false for any IFontReference that is not a ColorKind, including null, so different
    /// implementations never compare equal.
    /// </summary>
    public bool Equals(IFontReference other)
    {
        return other is ColorKind && Equals((ColorKind)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (obj is ColorKind)
        {
            return Equals((ColorKind)obj);
        }
        return false;
    }

    public override int GetHashCode()
    {
        return code.GetHashCode();
    }

    private ColorKind(byte code)
    {
        this.code = code;
    }
}
