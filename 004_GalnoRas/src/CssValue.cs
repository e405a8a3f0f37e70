using System;
using System.IO;

using GalnoRas.Editor.HtmlCss.Css.DataTypes;

/// <summary>
/// Single CSS value that is either defined by a width or by one of the
/// global keywords (inherit, initial, unset).
/// </summary>
internal abstract class CssValue : IValueItem, ICssValue, IEquatable<IValueItem>
{
    /// <summary>
    /// 0 means width-defined; 1, 2 and 3 are inherit, initial and unset. Any other value makes
    /// AsString throw.
    /// </summary>
    private readonly byte valueType;
    private readonly LineWidth width;

    /// <summary>
    /// Initializes a new instance of the <see cref="CssValue"/> class.
    /// </summary>
    protected CssValue()
    {
        valueType = 0;
        // Keyword instances still store Medium, so the width part of Equals and GetHashCode never
        // tells apart two keywords of the same type.
        width = LineWidth.Medium;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CssValue"/> class.
    /// </summary>
    /// <param name="globalValueType">Identifier representing global property.</param>
    protected CssValue(byte globalValueType)
    {
        // A globalValueType of 0 gives the same width-defined medium value as the parameterless
        // constructor.
        valueType = globalValueType;
        width = LineWidth.Medium;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CssValue"/> class.
    /// </summary>
    /// <param name="lineWidth">The width value.</param>
    protected CssValue(LineWidth lineWidth)
    {
        valueType = 0;
        width = lineWidth;
    }

    /// <summary>
    /// Gets the name of the CSS property.
    /// </summary>
    public abstract string PropertyName { get; }

    public bool IsValid => false;

    public CssValueKind ValueKind => CssValueKind.SingleValue;

    /// <summary>
    /// Gets a value indicating whether the value is the default medium width.
    /// </summary>
    public bool IsDefault
    {
        get
        {
            // A keyword is never default, "initial" included.
            if (valueType == 0)
            {
                return width.IsMedium();
            }

            return false;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the value is one of the global keywords.
    /// </summary>
    public bool IsCssWideKeyword => valueType > 0;

    /// <summary>
    /// Gets a value indicating whether this instance is defined by width-property.
    /// </summary>
    public bool IsWidthDefined()
    {
        return valueType == 0;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is defined by a length.
    /// </summary>
    public bool IsLengthDefined()
    {
        // Keywords and widths that are not lengths both report false.
        if (valueType == 0)
        {
            return width.IsLength();
        }

        return false;
    }

    /// <summary>
    /// Gets the width of the instance.
    /// For the case of Inherit, Unset or Initial <exception cref="InvalidOperationException"/> will be thrown.
    /// </summary>
    public LineWidth GetWidth()
    {
        if (!IsWidthDefined())
        {
            throw new InvalidOperationException("Current value is Global, but not the width-defined");
        }

        return width;
    }

    /// <summary>
    /// Gets the length of the instance.
    /// </summary>
    /// <returns>The <see cref="Length"/> object.</returns>
    public Length GetLength()
    {
        // Throws for keywords and for widths that are not lengths, so check IsLengthDefined first.
        if (IsLengthDefined())
        {
            return width.GetLength();
        }

        throw new InvalidOperationException("Value is not a length-defined");
    }

    /// <summary>
    /// Gets the value as CSS text.
    /// </summary>
    public string AsString
    {
        get
        {
            switch (valueType)
            {
                case 0:
                    {
                        return width.ToCssString();
                    }

                case 1:
                    {
                        return "inherit";
                    }

                case 2:
                    {
                        return "initial";
                    }

                case 3:
                    {
                        return "unset";
                    }
            }

            throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", valueType));
        }
    }

    /// <summary>
    /// Formats the property declaration as a string.
    /// </summary>
    public string ToCssString(IStringAttributes attributes)
    {
        return HtmlSerializer.FormatCssDeclaration(PropertyName, AsString, attributes);
    }

    /// <summary>
    /// Writes the property declaration to a <see cref="TextWriter"/>.
    /// </summary>
    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(PropertyName, AsString, attributes, writer);
    }

    /// <summary>
    /// Compares this instance with another value.
    /// </summary>
    /// <param name="other">The other.</param>
    /// <returns>
    ///   <c>true</c> if the left object is equal to the <paramref name="other" />; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals(IValueItem other)
    {
        var mine = this;
        // Items that are not CssValue compare unequal.
        return AreEqualObjects(mine, other);
    }

    /// <summary>
    /// Determines whether the specified <see cref="object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        var mine = this;
        return AreEqualObjects(mine, obj);
    }

    /// <summary>
    /// Method for comparison of two <see cref="CssValue"/>-based objects.
    /// </summary>
    /// <param name="pLeft">The left.</param>
    /// <param name="pRight">The right.</param>
    /// <returns><c>true</c> if the objects are equal; <c>false</c> - otherwise.</returns>
    protected static bool AreEqualObjects(CssValue pLeft, object pRight)
    {
        if (!(pRight is CssValue))
        {
            return false;
        }

        return AreEqualValues(pLeft, (CssValue)pRight);
    }

    /// <summary>
    /// Method for comparison of two <see cref="CssValue"/>-based objects.
    /// </summary>
    /// <param name="pLeft">The left.</param>
    /// <param name="pRight">The right.</param>
    /// <returns><c>true</c> if the objects are equal; <c>false</c> - otherwise.</returns>
    protected static bool AreEqualValues(CssValue pLeft, CssValue pRight)
    {
        if (object.ReferenceEquals(pLeft, pRight))
        {
            return true;
        }

        if (pLeft == null || pRight == null)
        {
            return false;
        }

        // Confirming both properties are the same type
        if (pLeft.GetType() != pRight.GetType())
        {
            return false;
        }

        // Equality needs the same type code and an equal width. The type check above keeps values
        // of different subclasses apart even when both read "inherit".
        if (pLeft.valueType == pRight.valueType)
        {
            return pLeft.width.Equals(pRight.width);
        }

        return false;
    }

    /// <summary>
    /// Gets a hash code for the current instance
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            // Example: type 2 gives 2 * 397 = 794, which is then XORed with the width hash. It
            // uses the same two fields as equality, so equal values hash alike.
            int hashCode = valueType.GetHashCode() * 397;
            return hashCode ^ width.GetHashCode();
        }
    }
}
