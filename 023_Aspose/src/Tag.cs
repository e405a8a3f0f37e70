/*
 * Ten factory methods each wrap one resource string in a new Tag; tags compare and hash by that
 * string, so separate calls to the same factory give equal but distinct objects. Compare with
 * Equals, since Tag defines no == operator.
 */
using System;

[Category(CategoryKind.Data)]
internal sealed class Tag : IEquatable<Tag>
{
    [ArrayProperty]
    private readonly string value;

    [ConstructorMarker]
    private Tag(string value)
    {
        // Empty strings are rejected with the same ArgumentNullException as null.
        if (string.IsNullOrEmpty(value))
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405819264));
        }
        this.value = value;
    }

    public static Tag Alpha()
    {
        return new Tag(ResourceStrings.GetString(-1405819241));
    }

    public static Tag Beta()
    {
        return new Tag(ResourceStrings.GetString(-1405819228));
    }

    public static Tag Gamma()
    {
        return new Tag(ResourceStrings.GetString(-1405819211));
    }

    public static Tag Delta()
    {
        return new Tag(ResourceStrings.GetString(-1405819188));
    }

    public static Tag Epsilon()
    {
        return new Tag(ResourceStrings.GetString(-1405819166));
    }

    public static Tag Zeta()
    {
        return new Tag(ResourceStrings.GetString(-1405819149));
    }

    public static Tag Eta()
    {
        return new Tag(ResourceStrings.GetString(-1405819392));
    }

    public static Tag Theta()
    {
        return new Tag(ResourceStrings.GetString(-1405819365));
    }

    public static Tag Iota()
    {
        return new Tag(ResourceStrings.GetString(-1405819343));
    }

    public static Tag Kappa()
    {
        return new Tag(ResourceStrings.GetString(-1405819314));
    }

    public bool Equals(Tag other)
    {
        // With no operator defined on Tag, this is a plain reference check against null.
        if (other == null)
        {
            return false;
        }
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        // string.Equals is ordinal and case-sensitive, which matches string.GetHashCode, so
        // hashing stays consistent with equality.
        return string.Equals(value, other.value);
    }

    public override int GetHashCode()
    {
        if (value == null)
        {
            return 0;
        }
        return value.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        // Objects that are not Tags become null through as and compare unequal.
        return Equals(obj as Tag);
    }
}
