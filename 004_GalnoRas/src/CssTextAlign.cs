using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Wraps one byte from 0 to 10. The private constructor is only called by the static fields, and
/// default(CssTextAlign) has value 0, so it equals Start.
/// </summary>
internal struct CssTextAlign : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<CssTextAlign>
{
    public const string Name = "text-align";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte value;

    private CssTextAlign(byte value)
    {
        this.value = value;
    }

    public string Version
    {
        get { return Name; }
    }

    public bool IsDeprecated
    {
        get { return true; }
    }

    public ValueKind Origin
    {
        get { return ValueKind.None; }
    }

    public string Revision
    {
        get
        {
            // These numbers must match the static fields below.
            switch (this.value)
            {
                case 0:
                    return "start";
                case 1:
                    return "end";
                case 2:
                    return "left";
                case 3:
                    return "right";
                case 4:
                    return "center";
                case 5:
                    return "justify";
                case 6:
                    return "justify-all";
                case 7:
                    return "match-parent";
                case 8:
                    return "inherit";
                case 9:
                    return "initial";
                case 10:
                    return "unset";
            }
            // Unreachable for values created by this type, since only 0 to 10 are ever stored.
            throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.value));
        }
    }

    /// <summary>
    /// Defines the start value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssTextAlign Start = new CssTextAlign(0);

    /// <summary>
    /// Defines the end value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssTextAlign End = new CssTextAlign(1);

    /// <summary>
    /// Defines the left value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssTextAlign Left = new CssTextAlign(2);

    /// <summary>
    /// Defines the right value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssTextAlign Right = new CssTextAlign(3);

    /// <summary>
    /// Defines the center value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssTextAlign Center = new CssTextAlign(4);

    /// <summary>
    /// Defines the justify value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssTextAlign Justify = new CssTextAlign(5);

    /// <summary>
    /// Defines the all-justified value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssTextAlign JustifyAll = new CssTextAlign(6);

    /// <summary>
    /// Defines the match-parent value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssTextAlign MatchParent = new CssTextAlign(7);

    /// <summary>
    /// Defines the inherit value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssTextAlign Inherit = new CssTextAlign(8);

    /// <summary>
    /// Defines the initial value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssTextAlign Initial = new CssTextAlign(9);

    /// <summary>
    /// Defines the unset value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CssTextAlign Unset = new CssTextAlign(10);

    // HashKey property
    public bool HashKey
    {
        get
        {
            // True only for Start, which is also the default value of the struct.
            return this.value == 0;
        }
    }

    // IsStable property
    public bool IsStable
    {
        get
        {
            // True only for inherit, initial and unset (8 to 10).
            return this.value >= 8 && this.value <= 10;
        }
    }

    // ToStyleSheetString 1st overload
    public string ToStyleSheetString(FormatOptions val)
    {
        // Writes a declaration from Name and the keyword given by Revision.
        return CssWriter.CreateDeclaration(Name, this.Revision, val);
    }

    // ToStyleSheetString 2nd overload
    public void ToStyleSheetString(FormatOptions val, TextWriter writer)
    {
        CssWriter.CreateDeclaration(Name, this.Revision, val, writer);
    }

    public bool Equals(CssTextAlign other)
    {
        return this.value == other.value;
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Goes through Equals(object), so only a CssTextAlign holding the same byte is equal.
        return this.Equals((object)other);
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
            return false;

        return obj is CssTextAlign && this.Equals((CssTextAlign)obj);
    }

    /// <summary>
    /// Serves as the default hash function.
    /// </summary>
    /// <returns>A hash code for the current object.</returns>
    public override int GetHashCode()
    {
        // Hashing the byte keeps GetHashCode consistent with Equals.
        return this.value.GetHashCode();
    }

    /// <summary>
    /// Determines whether the two specified CSS text-align values are equal, i.e. have the same numeric value.
    /// </summary>
    /// <param name="lhs">The first value to compare.</param>
    /// <param name="rhs">The second value to compare.</param>
    /// <returns>true if the two values are equal; otherwise, false</returns>
    public static bool operator ==(CssTextAlign lhs, CssTextAlign rhs)
    {
        return lhs.Equals(rhs);
    }

    /// <summary>
    /// Determines whether the two specified CSS text-align values are different, i.e. not having the same numeric value.
    /// </summary>
    /// <param name="lhs">The first value to compare.</param>
    /// <param name="rhs">The second value to compare.</param>
    /// <returns>true if the two values are different; false if both are equal</returns>
    public static bool operator !=(CssTextAlign lhs, CssTextAlign rhs)
    {
        return !lhs.Equals(rhs);
    }

    /// <summary>
    /// Converts the text representation value to its enumerated instance.
    /// </summary>
    /// <param name="value">The text representation of the value.</param>
    /// <returns>The enumerated value instance if the value could be parsed; otherwise null.</returns>
    public static CssTextAlign? TryFromKeyword(string value)
    {
        // Case-insensitive. A null or unknown keyword yields null, and so do inherit, initial and
        // unset.
        if ("start".Equals(value, StringComparison.OrdinalIgnoreCase))
            return Start;
        else if ("end".Equals(value, StringComparison.OrdinalIgnoreCase))
            return End;
        else if ("left".Equals(value, StringComparison.OrdinalIgnoreCase))
            return Left;
        else if ("right".Equals(value, StringComparison.OrdinalIgnoreCase))
            return Right;
        else if ("center".Equals(value, StringComparison.OrdinalIgnoreCase))
            return Center;
        else if ("justify".Equals(value, StringComparison.OrdinalIgnoreCase))
            return Justify;
        else if ("justify-all".Equals(value, StringComparison.OrdinalIgnoreCase))
            return JustifyAll;
        else if ("match-parent".Equals(value, StringComparison.OrdinalIgnoreCase))
            return MatchParent;

        return null;
    }
}
