using System;
using System.IO;

/// <summary>
/// The letter-spacing property value.
/// </summary>
internal struct LetterSpacing : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<LetterSpacing>
{
    /// <summary>
    /// Used both as the Version value and as the property name in CSS output.
    /// </summary>
    public const string Name = "letter-spacing";

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte variant;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly CssLength2 length;

    /// <summary>Creates an instance of the LetterSpacing structure.</summary>
    /// <param name="variant">The variant of the <see cref="LetterSpacing"/>.</param>
    private LetterSpacing(byte variant)
    {
        this.variant = variant;
        // Keyword variants keep the default length, so Equals can compare length for every
        // variant.
        this.length = default(CssLength2);
    }

    /// <summary>Creates an instance of the LetterSpacing structure.</summary>
    /// <param name="length">The length of the letter spacing.</param>
    private LetterSpacing(CssLength2 length)
    {
        this.variant = 1;
        this.length = length;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly LetterSpacing Normal = new LetterSpacing(0);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly LetterSpacing Inherit = new LetterSpacing(2);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly LetterSpacing Initial = new LetterSpacing(3);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly LetterSpacing Unset = new LetterSpacing(4);

    /// <summary>The property name.</summary>
    /// <returns>Returns "letter-spacing".</returns>
    public string Version
    {
        get
        {
            return Name;
        }
    }

    /// <summary>Returns <b>true</b> always.</summary>
    public bool IsDeprecated
    {
        get
        {
            return true;
        }
    }

    /// <summary>Gets the origin of the property value.</summary>
    public ValueKind Origin
    {
        get
        {
            return ValueKind.Inline;
        }
    }

    /// <summary>Indicates whether the property containing <see cref="Normal"/> value.</summary>
    public bool HashKey
    {
        get
        {
            return this.variant == 0;
        }
    }

    /// <summary>Indicates whether the property containing one of the following values: <see cref="Inherit"/>, <see cref="Initial"/> or <see cref="Unset"/>.</summary>
    public bool IsStable
    {
        get
        {
            // True only for variants 2 to 4, the three CSS-wide keywords.
            if (this.variant < 2)
            {
                return false;
            }
            return this.variant <= 4;
        }
    }

    /// <summary>Checks whether the property contains a length.</summary>
    /// <returns><b>true</b> if the property contains a length value; otherwise <b>false</b>.</returns>
    public bool IsLength()
    {
        return this.variant == 1;
    }

    /// <summary>Gets the length value.</summary>
    /// <returns>Retrieved length value.</returns>
    /// <exception cref="InvalidOperationException">Thrown when the property does't containt a length value.</exception>
    public CssLength2 GetLength()
    {
        if (!this.IsLength())
        {
            throw new System.InvalidOperationException("Current lettter-spacing value is not a length-defined");
        }
        return this.length;
    }

    /// <summary>Retrieves a CSS string value of the property.</summary>
    /// <returns>CSS string value of the property.</returns>
    public string Revision
    {
        get
        {
            switch (this.variant)
            {
                case 0:
                    return "normal";
                case 1:
                    return this.length.ToString();
                case 2:
                    return "inherit";
                case 3:
                    return "initial";
                case 4:
                    return "unset";
            }
            
            // Reached only when variant is outside 0 to 4. No constructor or field shown produces
            // such a value.
            throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.variant));
        }
    }

    public string MarkupCssString(FormatOptions writer)
    {
        // Both overloads format the same name and value. This one returns a string, the other
        // writes to the given writer.
        return CssWriter.Format(Name, this.Revision, writer);
    }

    public void MarkupCssString(FormatOptions writer, global::System.IO.TextWriter textWriter)
    {
        CssWriter.Format(Name, this.Revision, writer, textWriter);
    }

    /// <summary>Checks whether the current value and the specified one are equal.</summary>
    /// <param name="other">The value to be compared with the current one.</param>
    /// <returns><b>true</b> if the values are equal; otherwise <b>false</b>.</returns>
    public bool Equals(LetterSpacing other)
    {
        if (this.variant != other.variant)
        {
            return false;
        }
        // Valid only because non-length variants all store the same default length.
        return this.length == other.length;
    }

    /// <summary>Checks whether the current value and the specified one are equal.</summary>
    /// <param name="other">The object to be compared with the current one.</param>
    /// <returns><b>true</b> if the values are equal; otherwise <b>false</b>.</returns>
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Casting to object sends the call to Equals(object), which checks the type and unboxes.
        return this.Equals((object)other);
    }

    /// <summary>Checks whether the current value and the specified one are equal.</summary>
    /// <param name="other">The value to be compared with the current one.</param>
    /// <returns><b>true</b> if the values are equal; otherwise <b>false</b>.</returns>
    public override bool Equals(object other)
    {
        // A null argument gives false.
        if (!ValueValidator.IsNull(other))
        {
            return other is LetterSpacing && this.Equals((LetterSpacing)other);
        }
        return false;
    }

    /// <summary>Gets a hash code based on the value of the property.</summary>
    /// <returns>Hash code based on the value of the property.</returns>
    public override int GetHashCode()
    {
        // Only the variant is hashed, so all lengths share one hash code. This still agrees with
        // Equals, because equal values always have equal variants.
        return variant.GetHashCode();
    }

    /// <summary>Checks whether two letter-spacing properties are equal.</summary>
    /// <param name="first">The first property.</param>
    /// <param name="second">The second property.</param>
    /// <returns><b>true</b> if the properties are equal; otherwise <b>false</b></returns>
    public static bool operator==(LetterSpacing first, LetterSpacing second)
    {
        return first.Equals(second);
    }
    /// <summary>Checks whether two letter-spacing properties aren't equal.</summary>
    /// <param name="first">The first property.</param>
    /// <param name="second">The second property.</param>
    /// <returns><b>true</b> if the properties are not equal; otherwise <b>false</b></returns>
    public static bool operator!=(LetterSpacing first, LetterSpacing second)
    {
        return !first.Equals(second);
    }

    /// <summary>Creates a new instance of the <see cref="LetterSpacing"/> structure containing a specified length.</summary>
    /// <param name="length">The length of the letter spacing.</param>
    /// <returns>A property of the spacing containing specified length.</returns>
    /// <exception cref="ArgumentException">Thrown when the unit of the <paramref name="length"/> is unitless or percent.</exception>
    public static LetterSpacing FromLength(CssLength2 length)
    {
        // Unitless and percent lengths are rejected. Every other unit is accepted.
        if (length.GetUnit() == CssLength2.Unit.Unitless)
        {
            throw new System.ArgumentException("Unitless values are prohibited in the LetterSpacing property", "length");
        }
        if (length.GetUnit() == CssLength2.Unit.Percent)
        {
            throw new System.ArgumentException("Percentage values are prohibited in the LetterSpacing property", "length");
        }

        return new LetterSpacing(length);
    }
}
