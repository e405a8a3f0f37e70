/*
 * Models the "border-bottom" shorthand as three longhand parts: style, width and color. It
 * serializes them as one declaration value in width-style-color order. The setters reject any part
 * whose IsStable() is true, but the three-argument constructor stores its arguments unchecked.
 * Equality and hashing both compare the three parts field by field.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class BorderBottom : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<BorderBottom>
{
    public const string Name = "border-bottom";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderBottomStyleValue _style;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderWidth5 _width;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BorderBottomColor2 _color;

    /// <summary>
    /// Defaults are style None, width Thin and the color's initial value, so a new instance reports
    /// IsSpecified() as false.
    /// </summary>
    public BorderBottom()
    {
        _style = BorderBottomStyleValue.FromStyle(BorderStyle4.None);
        _width = BorderWidth5.Thin;
        _color = BorderBottomColor2.InitialValue;
    }

    public BorderBottom(BorderBottomStyleValue style, BorderWidth5 width, BorderBottomColor2 color)
    {
        _style = style;
        _width = width;
        _color = color;
    }

    [SpecialName]
    public string Version()
    {
        return Name;
    }

    [SpecialName]
    public bool IsDeprecated()
    {
        return false;
    }

    [SpecialName]
    public ValueKind Origin()
    {
        return ValueKind.BorderBottom;
    }

    /// <summary>
    /// True only when all three parts return true, checked in the order style, width, color and
    /// stopping at the first false.
    /// </summary>
    [SpecialName]
    public bool HashKey()
    {
        if (!_style.HashKey())
        {
            return false;
        }
        if (!_width.HashKey())
        {
            return false;
        }
        return _color.HashKey();
    }

    /// <summary>
    /// Same all-three rule and short-circuit order as HashKey, applied to IsStable().
    /// </summary>
    [SpecialName]
    public bool IsStable()
    {
        if (!_style.IsStable())
        {
            return false;
        }
        if (!_width.IsStable())
        {
            return false;
        }
        return _color.IsStable();
    }

    public BorderBottomStyleValue GetStyle()
    {
        return _style;
    }

    /// <summary>
    /// Throws ArgumentException naming border-bottom-style when value.IsStable() is true, leaving
    /// the current style untouched; the width and color setters follow the same rule.
    /// </summary>
    public void SetStyle(BorderBottomStyleValue value)
    {
        if (value.IsStable())
        {
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "border-bottom-style"), "value");
        }

        _style = value;
    }

    public BorderWidth5 GetWidth()
    {
        return _width;
    }

    public void SetWidth(BorderWidth5 value)
    {
        if (value.IsStable())
        {
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "border-bottom-width"), "value");
        }

        _width = value;
    }

    public BorderBottomColor2 GetColor()
    {
        return _color;
    }

    public void SetColor(BorderBottomColor2 value)
    {
        if (value.IsStable())
        {
            throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "border-bottom-color"), "value");
        }

        _color = value;
    }

    /// <summary>
    /// A style that is not a defined style counts as specified, and a defined style counts unless
    /// it is None. For example, after the parameterless constructor the style is None, so this
    /// returns false.
    /// </summary>
    public bool IsSpecified()
    {
        if (!_style.IsStyleDefined())
        {
            return true;
        }
        return !(_style.ToStyleValue() == BorderStyle4.None);
    }

    /// <summary>
    /// Joins the parts as "width style color" with single spaces, which differs from the field
    /// order.
    /// </summary>
    [SpecialName]
    public string Revision()
    {
        return string.Format("{0} {1} {2}", _width.Revision(), _style.Revision(), _color.Revision());
    }

    /// <summary>
    /// Both overloads pass the property name and Revision() to CssWriter. One returns the text and
    /// the other writes it to the given writer.
    /// </summary>
    public string Serialize(FormatOptions options)
    {
        return CssWriter.Write(Name, Revision(), options);
    }

    public void Serialize(FormatOptions options, TextWriter writer)
    {
        CssWriter.Write(Name, Revision(), options, writer);
    }

    /// <summary>
    /// The same reference, including both null, is equal, and exactly one null is unequal.
    /// Otherwise all three parts must match under their == operators.
    /// </summary>
    private static bool AreEqual(BorderBottom first, BorderBottom second)
    {
        if ((object)first == (object)second)
        {
            return true;
        }
        if ((object)second == null)
        {
            return false;
        }
        if ((object)first == null)
        {
            return false;
        }

        return first._style == second._style && first._width == second._width && first._color == second._color;
    }

    public bool Equals(BorderBottom other)
    {
        return AreEqual(this, other);
    }

    /// <summary>
    /// Routes through Equals(object), so an IVersionedItem of any other type compares unequal.
    /// </summary>
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        return AreEqual(this, obj as BorderBottom);
    }

    /// <summary>
    /// Combines the three part hashes with multiplier 31, and unchecked lets the arithmetic wrap on
    /// overflow instead of throwing. It uses the same fields as AreEqual, so equal instances hash
    /// alike.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            int hash = System.Collections.Generic.EqualityComparer<BorderBottomStyleValue>.Default.GetHashCode(this._style);
            hash = hash * 31 + System.Collections.Generic.EqualityComparer<BorderWidth5>.Default.GetHashCode(this._width);
            hash = hash * 31 + System.Collections.Generic.EqualityComparer<BorderBottomColor2>.Default.GetHashCode(this._color);
            return hash;
        }
    }

    public static bool operator ==(BorderBottom first, BorderBottom second)
    {
        return AreEqual(first, second);
    }

    public static bool operator !=(BorderBottom first, BorderBottom second)
    {
        return !AreEqual(first, second);
    }
}
