using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Represents the column-width declaration.
/// </summary>
internal struct ColumnWidthValue : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<ColumnWidthValue>
{
    /// <summary>
    /// Used both as the property name returned by Version and as the name written into every
    /// serialized declaration.
    /// </summary>
    public const string Name = "column-width";

    /// <summary>
    /// Tag values are 0 auto, 1 length, 2 inherit, 3 initial, 4 unset; IsStable, IsLength and
    /// Revision all depend on this numbering.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte valueType;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 lengthValue;

    /// <summary>
    /// Used only for keyword values; lengthValue stays default, so two instances of the same
    /// keyword compare and hash equal.
    /// </summary>
    private ColumnWidthValue(byte value)
    {
        this.valueType = value;
        this.lengthValue = default;
    }

    /// <summary>
    /// Tag 1 marks the length branch; outside callers reach it only through FromLength, which
    /// rejects non-positive lengths.
    /// </summary>
    private ColumnWidthValue(CssLength2 lengthDefinedValue)
    {
        this.valueType = 1;
        this.lengthValue = lengthDefinedValue;
    }

    /// <summary>
    /// An *auto* value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ColumnWidthValue Auto = new ColumnWidthValue(0);

    /// <summary>
    /// An *inherit* value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ColumnWidthValue Inherit = new ColumnWidthValue(2);

    /// <summary>
    /// An *initial* value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ColumnWidthValue Initial = new ColumnWidthValue(3);

    /// <summary>
    /// An *unset* value
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ColumnWidthValue Unset = new ColumnWidthValue(4);

    /// <summary>
    /// The name of the property
    /// </summary>
    public string Version() => Name;

    public bool IsDeprecated()
    {
        return false;
    }

    /// <summary>
    /// What kind of style attribute.
    /// </summary>
    public ValueKind Origin()
    {
        return ValueKind.Value;
    }

    /// <summary>
    /// Whether the value is auto
    /// </summary>
    public bool HashKey()
    {
        // default(ColumnWidthValue) has tag 0 and a default length, so it reports auto and equals
        // Auto.
        return this.valueType == 0;
    }

    /// <summary>
    /// Whether the value is one of inherit, initial or unset
    /// </summary>
    public bool IsStable()
    {
        // The range test relies on inherit, initial and unset being the contiguous tags 2 to 4; a
        // keyword numbered between them would change the result.
        return this.valueType >= 2 && this.valueType <= 4;
    }

    /// <summary>
    /// Whether the value was defined by a length
    /// </summary>
    public bool IsLength()
    {
        return this.valueType == 1;
    }

    /// <summary>
    /// Gets the length-defined value.
    /// Throws InvalidOperationException if the value was not defined by a length.
    /// </summary>
    /// <exception cref="InvalidOperationException">Current value is not a length-defined</exception>
    /// <returns>The length</returns>
    public CssLength2 GetLength()
    {
        if (!this.IsLength())
        {
            throw new InvalidOperationException("Current value is not a length-defined");
        }
        return this.lengthValue;
    }

    /// <summary>
    /// Returns the CSS representation of the value
    /// </summary>
    /// <returns>A string representation of the column-width declaration in CSS</returns>
    public string Revision()
    {
        switch (this.valueType)
        {
            case 0:
                return "auto";
            case 1:
                return this.lengthValue.ToString();
            case 2:
                return "inherit";
            case 3:
                return "initial";
            case 4:
                return "unset";
            default:
            	// The constructors shown only ever store tags 0 to 4, so this branch needs a tag
            	// written some other way.
            	throw new InvalidOperationException(String.Format("Unexpected value '{0}' has occurred", this.valueType));
        }
    }

    /// <summary>
    /// Returns the CSS representation of the declaration
    /// </summary>
    /// <param name="formatting">The formatting to use</param>
    /// <returns>A string representation of the declaration in CSS</returns>
    public string Serialize(FormatOptions formatting)
    {
        // Revision throws for an unknown tag, so serialization propagates that exception instead
        // of writing a declaration.
        return CssWriter.WriteDeclaration(Name, this.Revision(), formatting);
    }

    /// <summary>
    /// Writes the CSS representation of the declaration with
    /// the specified formatting to the given text writer.
    /// </summary>
    /// <param name="formatting">The formatting to use</param>
    /// <param name="writer">The destination for writing the text to</param>
    public void Serialize(FormatOptions formatting, TextWriter writer)
    {
        CssWriter.WriteDeclaration(Name, this.Revision(), formatting, writer);
    }

    /// <summary>
    /// Compares the given value to this column-width.
    /// Checks if the type and value are equal.
    /// </summary>
    /// <param name="other">Another column-width as value</param>
    /// <returns>True if the conditions hold, otherwise false</returns>
    public bool Equals(ColumnWidthValue other)
    {
        // Comparing lengthValue is correct for keywords too, because keyword instances always hold
        // the default length.
        return this.valueType == other.valueType && this.lengthValue == other.lengthValue;
    }

	/// <summary>
    /// Compares the given value to this column-width. Checks if the type and value are equal.
    /// </summary>
    /// <param name="other">Another column-width as value.</param>
    /// <returns>True if the conditions hold, otherwise false.</returns>
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        // Boxing routes through Equals(object), so null or any item that is not a ColumnWidthValue
        // gives false.
        return this.Equals((object)other);
    }

    /// <summary>
    /// Compares the given object to this column-width. Checks if the type and value are equal.
    /// </summary>
    /// <param name="obj">Another value.</param>
    /// <returns>True if the conditions hold, otherwise false.</returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        return obj is ColumnWidthValue ? this.Equals((ColumnWidthValue)obj) : false;
    }

    /// <summary>
    /// Computes a hash code for this value.
    /// </summary>
    /// <returns>The computed hash code.</returns>
    public override int GetHashCode()
    {
        var num = 0;
        // The tag is multiplied by 397 before the XOR so it does not cancel against the length
        // hash; Inherit gives 2 * 397 = 794, XORed with the default length's hash.
        num = valueType.GetHashCode() * 397;
        var lengthDefinedValue = lengthValue;
        return num ^ lengthDefinedValue.GetHashCode();
    }

    /// <summary>
    /// Compares the values for equality.
    /// </summary>
    /// <param name="left">The left value to compare.</param>
    /// <param name="right">The right hand value to compare.</param>
    /// <returns>True if both items are equal, otherwise false.</returns>
    public static bool operator ==(ColumnWidthValue left, ColumnWidthValue right)
    {
        return left.Equals(right);
    }

    /// <summary>
    /// Compares the given values for inequality.
    /// </summary>
    /// <param name="left">The left item.</param>
    /// <param name="right">The right item.</param>
    /// <returns>True if both items are different, otherwise false.</returns>
    public static bool operator !=(ColumnWidthValue left, ColumnWidthValue right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Creates a new column-width with the given length.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">Length should be strictly positive for the 'column-width' declaration</exception>
    /// <param name="length">The given length value</param>
    /// <returns>A new column-width declaration instance</returns>
    public static ColumnWidthValue FromLength(CssLength2 length)
    {
        // Zero and negative lengths are rejected here, so a length-defined value is always
        // strictly positive.
        if (!length.IsPositive())
        {
            throw new ArgumentOutOfRangeException(nameof(length), length.ToString(), "Length should be strictly positive for the 'column-width' declaration");
        }
        return new ColumnWidthValue(length);
    }
}
