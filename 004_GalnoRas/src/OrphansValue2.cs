using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Values of the CSS <c>orphans</c> attribute.
/// </summary>
internal struct OrphansValue2 : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>,
    IEquatable<OrphansValue2>
{
    /// <summary>
    /// Name of orphan control attribute in CSS.
    /// </summary>
    public const string Name = "orphans";

    /// <summary>
    /// Number of lines, or a negative code for a CSS-wide keyword.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly short _lines;

    /// <summary>
    /// Only FromPositive and the static fields call this, so the field holds a positive count or -1
    /// to -3. The struct default leaves it at 0.
    /// </summary>
    private OrphansValue2(short lines)
    {
        _lines = lines;
    }

    /// <summary>
    /// Two lines of text.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly OrphansValue2 TWO_LINES = new OrphansValue2(2);

    /// <summary>
    /// The <c>inherit</c> keyword.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly OrphansValue2 INHERIT = new OrphansValue2(-1);

    /// <summary>
    /// The <c>initial</c> keyword.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly OrphansValue2 INITIAL = new OrphansValue2(-2);

    /// <summary>
    /// The <c>unset</c> keyword.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly OrphansValue2 UNSET = new OrphansValue2(-3);

    /// <summary>
    /// Gets <see cref="Name"/> value.
    /// </summary>
    public string Version()
    {
        return Name;
    }

    public bool IsDeprecated()
    {
        return true;
    }

    public ValueKind Origin()
    {
        return ValueKind.BLOCK_REPRESENTATION;
    }

    /// <summary>
    /// True if this value is the default of two lines.
    /// </summary>
    public bool HashKey()
    {
        // A zero count comes from default(OrphansValue2) and counts as the two-line default.
        if (_lines == 0)
        {
            return true;
        }
        return _lines == 2;
    }

    /// <summary>
    /// True if this value is one of the CSS-wide keywords.
    /// </summary>
    public bool IsStable()
    {
        // The keywords are -1 to -3. Any other negative value is not a keyword.
        if (_lines >= 0)
        {
            return false;
        }
        return _lines >= -3;
    }

    /// <summary>
    /// Returns value of this attribute appearing in CSS.
    /// </summary>
    public string Revision()
    {
        switch (_lines)
        {
            // The struct default (0) writes the same text as TWO_LINES. Equals still compares the
            // raw field, so the two are not equal.
            case 0:
            case 2:
                return "2";
            case -1:
                return "inherit";
            case -2:
                return "initial";
            case -3:
                return "unset";
            default:
            {
                // A positive count prints in decimal, so 3 gives "3". Negatives outside -3 to -1
                // throw.
                if (_lines > 0)
                {
                    return _lines.ToString();
                }
                throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", _lines));
            }
        }
    }

    public string Serialize(FormatOptions formatting)
    {
        return CssWriter.WriteDeclaration(Name, Revision(), formatting);
    }

    /// <summary>
    /// Writes value of this style attribute to specified <see cref="T:System.IO.TextWriter"/> object.
    /// </summary>
    /// <param name="formatting">Formatting specification.</param>
    /// <param name="writer">Text writer.</param>
    public void Serialize(FormatOptions formatting, TextWriter writer)
    {
        CssWriter.WriteDeclaration(Name, Revision(), formatting, writer);
    }

    public bool Equals(OrphansValue2 other)
    {
        return _lines == other._lines;
    }

    /// <summary>
    /// Returns true if <paramref name="other"/> object has the same value as
    /// this object.
    /// </summary>
    /// <param name="other">Object to compare with this instance.</param>
    /// <returns>
    /// true if <paramref name="other"/> has the same value as this instance.
    /// </returns>
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Boxing passes the value to the object overload, which returns false for null or for any
        // other type.
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (!(obj is OrphansValue2))
        {
            return false;
        }

        return Equals((OrphansValue2)obj);
    }

    public override int GetHashCode()
    {
        // The hash comes from the same raw field that Equals compares, so equal values hash alike.
        return _lines.GetHashCode();
    }

    public static bool operator ==(OrphansValue2 left, OrphansValue2 right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(OrphansValue2 left, OrphansValue2 right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Returns a value with <c>value</c> lines specification.
    /// </summary>
    /// <param name="value">Lines quantity.</param>
    /// <returns>Orphans specification struct.</returns>
    public static OrphansValue2 FromPositive(short value)
    {
        // Zero and negatives are rejected because they are reserved for the default and the
        // keywords.
        if (value < 1)
        {
            throw new ArgumentOutOfRangeException("value", value, "Value should be strictly positive");
        }
        return new OrphansValue2(value);
    }
}
