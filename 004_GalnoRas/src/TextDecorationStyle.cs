using System;
using System.IO;

/// <summary>
/// Value type holding one byte ordinal from 0 to 7. default(TextDecorationStyle) has ordinal 0 and
/// so equals Solid.
/// </summary>
internal struct TextDecorationStyle : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<TextDecorationStyle>
{
    public const string Name = "text-decoration-style";

    /// <summary>
    /// A single line.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextDecorationStyle Solid = new TextDecorationStyle(0);
    /// <summary>
    /// A double line.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextDecorationStyle Double = new TextDecorationStyle(1);
    /// <summary>
    /// A series of round dots.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextDecorationStyle Dotted = new TextDecorationStyle(2);
    /// <summary>
    /// A series of square dashes.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextDecorationStyle Dashed = new TextDecorationStyle(3);
    /// <summary>
    /// A wavy line.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextDecorationStyle Wavy = new TextDecorationStyle(4);
    /// <summary>
    /// The text-decoration-style property is set to the inherited value from its parent element.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextDecorationStyle Inherit = new TextDecorationStyle(5);
    /// <summary>
    /// Sets the element's text-decoration-style to its initial value, which is solid. 
    /// Please check CSS specifications for more details: https://www.w3.org/TR/CSS22/propidx.html.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextDecorationStyle Initial = new TextDecorationStyle(6);
    /// <summary>
    /// Sets the element's text-decoration-style to inherit if it is an inherited property, or to its initial value otherwise. 
    /// The unset keyword resets the property to 'inherit' or 'initial'. 
    /// Please check CSS specifications for more details:  https://www.w3.org/TR/CSS22/propidx.html and https://developer.mozilla.org/en-US/docs/Web/CSS/unset.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly TextDecorationStyle Unset = new TextDecorationStyle(7);

    private TextDecorationStyle(byte ordinal)
    {
        _ordinal = ordinal;
    }

    #region IVersionedItem Implementation
    public string Version => Name;

    public bool IsDeprecated => false;

    public ValueKind Origin { get => ValueKind.String; }

    public string Revision
    {
        get
        {
            // Each ordinal matches the keyword of the static field built with it. A new style
            // needs a case here, or Revision throws for it.
            switch (_ordinal)
            {
                case 0: return "solid";
                case 1: return "double";
                case 2: return "dotted";
                case 3: return "dashed";
                case 4: return "wavy";
                case 5: return "inherit";
                case 6: return "initial";
                case 7: return "unset";
                default: throw new InvalidOperationException(String.Format("Unexpected value '{0}' has occurred", _ordinal));
            }
        }
    }

    /// <summary>
    /// True only for Solid, which includes a default-constructed value.
    /// </summary>
    public bool HashKey { get => _ordinal == (byte)0; }

    /// <summary>
    /// True for the CSS-wide keywords inherit, initial and unset, which are ordinals 5 to 7.
    /// </summary>
    public bool IsStable { get => _ordinal >= (byte)5 && _ordinal <= (byte)7; }

    /// <summary>
    /// Both overloads write one declaration from Name and the keyword in Revision. One returns the
    /// text and the other writes it to the given writer.
    /// </summary>
    public string Serialize(FormatOptions options)
    {
        var result = CssWriter.WriteDeclaration(Name,
            Revision,
            options);

        return result;
    }

    public void Serialize(FormatOptions options, TextWriter writer)
    {
        CssWriter.WriteDeclaration(Name,
            Revision,
            options,
            writer);
    }

    public bool Equals(TextDecorationStyle other)
    {
        return _ordinal == other._ordinal;
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Goes through Equals(object), so any IVersionedItem that is not a TextDecorationStyle
        // compares unequal.
        return Equals((object)other);
    }

    #endregion IVersionedItem Implementation

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte _ordinal;

    /// <summary>
    /// Determines whether this instance and a specified object, which must also be a <see cref="TextDecorationStyle"/> object, have the same value.
    /// </summary>
    /// <param name="other">An object to compare to this instance.</param>
    /// <returns>true if other is a <see cref="TextDecorationStyle"/> and its value is the same as this instance; otherwise, false.</returns>
    public override bool Equals(object other)
    {
        // Null, and any object that is not a TextDecorationStyle, is never equal to this value.
        if (ValueValidator.IsNull(other) || !(other is TextDecorationStyle))
        {
            return false;
        }

        return Equals((TextDecorationStyle)other);
    }

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <returns>A 32-bit signed integer hash code.</returns>
    public override int GetHashCode()
    {
        // Hashes the ordinal alone, matching Equals, so equal styles share a hash code.
        return _ordinal.GetHashCode();
    }

    /// <summary>
    /// Determines whether two specified <see cref="TextDecorationStyle"/> objects have the same value.
    /// </summary>
    /// <param name="left">A <see cref="TextDecorationStyle"/>.</param>
    /// <param name="right">A <see cref="TextDecorationStyle"/>.</param>
    /// <returns>true if left and right are equal; otherwise, false.</returns>
    public static bool operator ==(TextDecorationStyle left, TextDecorationStyle right)
    {
        return left.Equals(right);
    }

    /// <summary>
    /// Determines whether two specified <see cref="TextDecorationStyle"/> objects have different values.
    /// </summary>
    /// <param name="left">A <see cref="TextDecorationStyle"/>.</param>
    /// <param name="right">A <see cref="TextDecorationStyle"/>.</param>
    /// <returns>true if left and right are not equal; otherwise, false.</returns>
    public static bool operator !=(TextDecorationStyle left, TextDecorationStyle right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Matches only the five line styles, ignoring case. Inherit, initial and unset, as well as
    /// null or unknown keywords, all return null.
    /// </summary>
    public static TextDecorationStyle? TryFromKeyword(string keyword)
    {
        const StringComparison cmp = StringComparison.OrdinalIgnoreCase;
        if ("solid".Equals(keyword, cmp))
        {
            return Solid;
        }
        else if ("double".Equals(keyword, cmp))
        {
            return Double;
        }
        else if ("dotted".Equals(keyword, cmp))
        {
            return Dotted;
        }
        else if ("dashed".Equals(keyword, cmp))
        {
            return Dashed;
        }
        else if ("wavy".Equals(keyword, cmp))
        {
            return Wavy;
        }

        return null;
    }
}
