/*
 * Models the border-right shorthand as three longhand parts (style, width and color) and answers
 * combined queries by asking each part in turn. HasComputedValue and IsGlobal are true only when
 * all three parts report true, checked style, then width, then color. The setters refuse global
 * parts, but the three-argument constructor stores whatever it receives. CssText joins the parts
 * in width, style, color order, and ToCssString and WriteCss pass that text to HtmlSerializer
 * under the name border-right.
 */
using System;
using System.Diagnostics;
using System.IO;

internal sealed class BorderRightProperty : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<BorderRightProperty>
{
    public const String Name = "border-right";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RightStyleProperty style;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RightWidthProperty width;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RightColorProperty color;

    // Constructors
    public BorderRightProperty()
    {
        // With no arguments the style starts as None, so HasStyle returns false until another
        // style is set; width and color take their Initial values.
        this.style = RightStyleProperty.Create(BorderStyle3.None);
        this.width = RightWidthProperty.Initial;
        this.color = RightColorProperty.Initial;
    }

    /// <summary>
    /// No global check is made here, unlike the setters, so this constructor is the only way a
    /// global part can be stored.
    /// </summary>
    public BorderRightProperty(RightStyleProperty style, RightWidthProperty width, RightColorProperty color)
    {
        this.style = style;
        this.width = width;
        this.color = color;
    }

    // Properties
    public String PropertyName
    {
        get
        {
            return Name;
        }
    }

    public Boolean IsValid
    {
        get
        {
            return false;
        }
    }

    public CssValueKind Kind
    {
        get
        {
            return CssValueKind.BorderRight;
        }
    }

    public Boolean HasComputedValue
    {
        get
        {
            // Stops at the first part without a computed value, so color is consulted only when
            // style and width both have one.
            if (!this.style.HasComputedValue)
            {
                return false;
            }

            if (!this.width.HasComputedValue)
            {
                return false;
            }
            return this.color.HasComputedValue;
        }
    }

    public Boolean IsGlobal
    {
        get
        {
            if (!this.style.IsGlobal)
            {
                return false;
            }

            if (!this.width.IsGlobal)
            {
                return false;
            }
            return this.color.IsGlobal;
        }
    }

    // Methods
    public RightStyleProperty GetStyle()
    {
        return this.style;
    }

    public void SetStyle(RightStyleProperty value)
    {
        // A global value throws an ArgumentException that names border-right-style and the
        // parameter "value", and the current style stays unchanged.
        if (value.IsGlobal)
        {
            throw new ArgumentException(String.Format("Specified {0} should not contain a Global value", "border-right-style"), "value");
        }
        this.style = value;
    }

    public RightWidthProperty GetWidth()
    {
        return this.width;
    }

    public void SetWidth(RightWidthProperty value)
    {
        if (value.IsGlobal)
        {
            throw new ArgumentException(String.Format("Specified {0} should not contain a Global value", "border-right-width"), "value");
        }
        this.width = value;
    }

    public RightColorProperty GetColor()
    {
        return this.color;
    }

    public void SetColor(RightColorProperty value)
    {
        if (value.IsGlobal)
        {
            throw new ArgumentException(String.Format("Specified {0} should not contain a Global value", "border-right-color"), "value");
        }
        this.color = value;
    }

    /// <summary>
    /// Returns true when no style was specified; a specified style gives true for anything except
    /// None.
    /// </summary>
    public Boolean HasStyle()
    {
        if (!this.style.IsSpecified())
        {
            return true;
        }
        return this.style.GetValue() != BorderStyle3.None;
    }

    public String CssText
    {
        get
        {
            // For example, width 1px, style solid and color red give "1px solid red"; the
            // separators are fixed single spaces.
            return String.Format("{0} {1} {2}", this.width.CssText, this.style.CssText, this.color.CssText);
        }
    }

    public String ToCssString(IStringAttributes attributes)
    {
        return HtmlSerializer.FormatCssDeclaration(Name, this.CssText, attributes);
    }

    public void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        HtmlSerializer.WriteCssDeclaration(Name, this.CssText, attributes, writer);
    }

    private static Boolean AreEqual(BorderRightProperty left, BorderRightProperty right)
    {
        // The reference check comes first, so two nulls, or an instance compared with itself,
        // count as equal; a single null gives false.
        if ((Object)left == (Object)right)
        {
            return true;
        }
        if ((Object)right == null)
        {
            return false;
        }
        if ((Object)left == null)
        {
            return false;
        }
        // Each part is compared with its own == operator, and all three must match.
        return ((left.style == right.style) && (left.width == right.width)) && (left.color == right.color);
    }

    public Boolean Equals(BorderRightProperty other)
    {
        return AreEqual(this, other);
    }

    Boolean IEquatable<IValueItem>.Equals(IValueItem other)
    {
        return this.Equals((Object)other);
    }

    public override Boolean Equals(Object obj)
    {
        if (obj == null)
        {
            return false;
        }
        // An object of any other type becomes null through as, and AreEqual then returns false
        // because this is never null.
        var castCmp = obj as BorderRightProperty;
        return AreEqual(this, castCmp);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // EqualityComparer yields 0 for a null part, and unchecked lets the multiply-by-31
            // steps wrap on overflow rather than throw.
            int hash = System.Collections.Generic.EqualityComparer<object>.Default.GetHashCode(this.style);
            hash = hash * 31 + System.Collections.Generic.EqualityComparer<object>.Default.GetHashCode(this.width);
            hash = hash * 31 + System.Collections.Generic.EqualityComparer<object>.Default.GetHashCode(this.color);
            return hash;
        }
    }

    // Operators
    public static Boolean operator ==(BorderRightProperty left, BorderRightProperty right)
    {
        return AreEqual(left, right);
    }

    public static Boolean operator !=(BorderRightProperty left, BorderRightProperty right)
    {
        return !AreEqual(left, right);
    }
}
