/*
 * Represents the CSS text-align-last property as a value type that holds one byte code, with ten
 * static instances for its keywords. Revision maps the code to its keyword, and both Serialize
 * overloads write Name with that keyword through CssWriter. Equality, hashing and the operators
 * compare only the code. TryFromKeyword parses seven of the keywords back into instances.
 */
using System;
using System.Diagnostics;
using System.IO;

internal struct TextAlignLast : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<TextAlignLast>
{
    public const string Name = "text-align-last";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte value;

    /// <summary>
    /// The constructor is private, so the ten fields below and default are the only values that can
    /// exist.
    /// </summary>
    private TextAlignLast(byte value)
    {
        this.value = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlignLast Auto = new TextAlignLast(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlignLast Start = new TextAlignLast(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlignLast End = new TextAlignLast(2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlignLast Left = new TextAlignLast(3);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlignLast Right = new TextAlignLast(4);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlignLast Center = new TextAlignLast(5);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlignLast Justify = new TextAlignLast(6);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlignLast Inherit = new TextAlignLast(7);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlignLast Initial = new TextAlignLast(8);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly TextAlignLast Unset = new TextAlignLast(9);

    /// <summary>
    /// Returns the property name, not the keyword.
    /// </summary>
    public string Version()
    {
        return Name;
    }

    /// <summary>
    /// Every instance reports deprecated whatever its code.
    /// </summary>
    public bool IsDeprecated()
    {
        return true;
    }

    public ValueKind Origin()
    {
        return default(ValueKind);
    }

    /// <summary>
    /// Maps each code to its lowercase keyword, for example code 5 to "center".
    /// </summary>
    public string Revision()
    {
        switch (value)
        {
            case 0:
                return "auto";
            case 1:
                return "start";
            case 2:
                return "end";
            case 3:
                return "left";
            case 4:
                return "right";
            case 5:
                return "center";
            case 6:
                return "justify";
            case 7:
                return "inherit";
            case 8:
                return "initial";
            case 9:
                return "unset";
        }
        throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
    }

    /// <summary>
    /// True only for Auto, code 0.
    /// </summary>
    public bool HashKey()
    {
        return value == 0;
    }

    /// <summary>
    /// True for Inherit, Initial and Unset, codes 7 to 9, and false for the seven concrete
    /// keywords.
    /// </summary>
    public bool IsStable()
    {
        return value >= 7 && value <= 9;
    }

    public string Serialize(FormatOptions options)
    {
        return CssWriter.WriteDeclaration(Name, Revision(), options);
    }

    public void Serialize(FormatOptions options, TextWriter writer)
    {
        CssWriter.WriteDeclaration(Name, Revision(), options, writer);
    }

    public bool Equals(TextAlignLast other)
    {
        return value == other.value;
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Boxes other and reuses the object overload, so any IVersionedItem that is not a
        // TextAlignLast compares unequal.
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        // Null is rejected first, and after that only a boxed TextAlignLast can match, by its
        // code.
        if (ValueValidator.IsNull(obj))
        {
            return false;
        }
        if (!(obj is TextAlignLast))
        {
            return false;
        }
        return Equals((TextAlignLast)obj);
    }

    public override int GetHashCode()
    {
        // Hashes the same byte that Equals compares, so equal values always get equal hashes.
        return value.GetHashCode();
    }

    /// <summary>
    /// Both operators go through Equals, so Left == Left holds and Left == Right does not.
    /// </summary>
    public static bool operator ==(TextAlignLast left, TextAlignLast right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(TextAlignLast left, TextAlignLast right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Matching is ordinal and ignores case, so "CENTER" gives Center. Inherit, initial and unset
    /// are not recognised and, like null or an unknown word, give null.
    /// </summary>
    public static TextAlignLast? TryFromKeyword(string keyword)
    {
        if ("auto".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Auto;
        }
        if ("start".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Start;
        }
        if ("end".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return End;
        }
        if ("left".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Left;
        }
        if ("right".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Right;
        }
        if ("center".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Center;
        }
        if ("justify".Equals(keyword, StringComparison.OrdinalIgnoreCase))
        {
            return Justify;
        }
        return null;
    }
}
