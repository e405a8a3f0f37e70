/*
 * Represents the border-style shorthand in one of two ways: as one of three global keyword states
 * held in _kind, or as four per-side BorderStyle2 values. Sides go in through the constructors or
 * setters and come out through getters that apply the inverse of each side type's own conversion.
 * KeywordString picks the shortest form the sides allow, and Serialize wraps that text in a tag
 * through MarkupWriter. Equality compares the kind byte and all four sides.
 */
using System;

/// <summary>
/// See https://developer.mozilla.org/en-US/docs/Web/CSS/border-style.
/// </summary>
internal sealed class BorderStyle : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<BorderStyle>
{
    public const string Name = "border-style";

    /// <summary>
    /// 0 means per-side values, and 1, 2 and 3 mark Initial, Inherit and Unset. Only the private
    /// constructor sets a non-zero kind, and the field is readonly, so an instance never moves
    /// between these states.
    /// </summary>
    readonly byte _kind;

    // border-top-style, border-right-style,
    // border-bottom-style, border-left-style.
    // Present if _kind == 0.
    BorderStyle2 _top, _right, _bottom, _left;

    /// <summary>
    /// Sets every side to None, which makes IsKindOnly true; Default is built this way.
    /// </summary>
    public BorderStyle()
    {
        _top = _right = _bottom = _left = BorderStyle2.None;
    }

    /// <summary>
    /// Used only for the three keyword statics, so the side fields keep their default values.
    /// </summary>
    private BorderStyle(byte kind) => _kind = kind;

    /// <summary>
    /// Rejects any side that is itself a global keyword, naming that side in the exception, before
    /// anything is stored. Each side is stored through its own conversion, and the matching getter
    /// reverses it.
    /// </summary>
    public BorderStyle(BorderTopStyle top, BorderRightStyle right, BorderBottomStyle bottom, BorderLeftStyle left)
    {
        if (top.IsKeyword())
        {
            throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678578251));
        }

        if (right.IsKeyword())
        {
            throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678578240));
        }

        if (bottom.IsKeyword())
        {
            throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678578269));
        }

        if (left.IsKeyword())
        {
            throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678580138));
        }

        _top = top.ToKeyword();
        _right = right.ToRuleValue();
        _bottom = bottom.ToStandardValue();
        _left = left.ToStandardValue();
    }

    public BorderStyle(BorderStyle2 top, BorderStyle2 right, BorderStyle2 bottom, BorderStyle2 left)
    {
        _top = top;
        _right = right;
        _bottom = bottom;
        _left = left;
    }

    public static readonly BorderStyle Default = new BorderStyle();
    public static readonly BorderStyle Initial = new BorderStyle(1);
    public static readonly BorderStyle Inherit = new BorderStyle(2);
    public static readonly BorderStyle Unset = new BorderStyle(3);

    public string ComponentName()
    {
        return StringTable.Lookup(678576002);
    }

    public bool HasContent()
    {
        return false;
    }

    public ValueKind2 SerializationFlags()
    {
        return ValueKind2.Keyword;
    }

    /// <summary>
    /// True only for the plain default state: kind 0 with every side None.
    /// </summary>
    public bool IsKindOnly()
    {
        return _kind == 0 && _top.IsNone() && _right.IsNone() && _bottom.IsNone() && _left.IsNone();
    }

    public bool IsKeyword()
    {
        return _kind >= 1 && _kind <= 3;
    }

    /// <summary>
    /// True for the default or keyword states; otherwise true only when all four sides are equal,
    /// which lets KeywordString emit a single value.
    /// </summary>
    public bool HasValues()
    {
        if (IsKindOnly() || IsKeyword())
        {
            return true;
        }
        else
        {
            return Validation.AllEqual(new BorderStyle2[] { _top, _right, _bottom, _left });
        }
    }

    public BorderTopStyle GetTop()
    {
        return BorderTopStyle.FromKeyword(_top);
    }

    public void SetTop(BorderTopStyle value)
    {
        _top = value.ToKeyword();
    }

    public BorderRightStyle GetRight()
    {
        return BorderRightStyle.FromRuleValue(_right);
    }

    public void SetRight(BorderRightStyle value)
    {
        _right = value.ToRuleValue();
    }

    public BorderBottomStyle GetBottom()
    {
        return BorderBottomStyle.FromStandard(_bottom);
    }

    public void SetBottom(BorderBottomStyle value)
    {
        _bottom = value.ToStandardValue();
    }

    public BorderLeftStyle GetLeft()
    {
        return BorderLeftStyle.FromStandard(_left);
    }

    public void SetLeft(BorderLeftStyle value)
    {
        _left = value.ToStandardValue();
    }

    /// <summary>
    /// The checks run in order, so each later branch can assume the earlier ones failed. Example:
    /// sides solid, dashed, dotted, dashed fail the all-equal test, have top unequal to bottom and
    /// left equal to right, and so take the three-value format with top, right and bottom. Sides A,
    /// B, A, B take the two-value format with top and right.
    /// </summary>
    public string KeywordString()
    {
        if (IsKindOnly())
        {
            return StringTable.Lookup(678501645);
        }
        else if (IsKeyword())
        {
            switch (_kind)
            {
                case 1: return StringTable.Lookup(678468093);
                case 2: return StringTable.Lookup(678468047);
                case 3: return StringTable.Lookup(678467897);
                default: throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), _kind));
            }
        }
        else if (HasValues())
        {
            return _top.GetKeyword();
        }
        else if (_top == _bottom && _left == _right)
        {
            return string.Format(StringTable.Lookup(678440289), _top.GetKeyword(), _right.GetKeyword());
        }
        else if (_top != _bottom && _left == _right)
        {
            return string.Format(StringTable.Lookup(678578862), _top.GetKeyword(), _right.GetKeyword(), _bottom.GetKeyword());
        }
        else
        {
            return string.Format(StringTable.Lookup(678486634), _top.GetKeyword(), _right.GetKeyword(), _bottom.GetKeyword(), _left.GetKeyword());
        }
    }

    /// <summary>
    /// Both overloads use the same tag name as ComponentName and the same KeywordString text; one
    /// returns the markup and the other writes it.
    /// </summary>
    public string Serialize(LayoutState o)
    {
        return MarkupWriter.RenderTag(StringTable.Lookup(678576002), KeywordString(), o);
    }

    public void Serialize(LayoutState o, System.IO.TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678576002), KeywordString(), o, writer);
    }

    private static bool IsEqual(BorderStyle x, BorderStyle y)
    {
        // If both are null, or 
        // both are the same instance, 
        // return true.
        if (object.ReferenceEquals(x, y))
        {
            return true;
        }

        // If one is null
        if (y is null || x is null)
        {
            return false;
        }

        // Return true if the fields match.
        return
            x._kind == y._kind &&
            x._top == y._top &&
            x._right == y._right &&
            x._bottom == y._bottom &&
            x._left == y._left;
    }

    public bool Equals(BorderStyle other)
    {
        return IsEqual(this, other);
    }

    /// <summary>
    /// The argument has static type ITextNode, so the call binds to Equals(object), and any
    /// non-BorderStyle gives false.
    /// </summary>
    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        return Equals(other);
    }

    public override bool Equals(object o)
    {
        if (o is null)
        {
            return false;
        }

        // The as-cast gives null for any other type, and IsEqual then returns false because this
        // is non-null.
        BorderStyle other = o as BorderStyle;
        return IsEqual(this, other);
    }

    public static bool operator ==(BorderStyle x, BorderStyle y)
    {
        return IsEqual(x, y);
    }

    public static bool operator !=(BorderStyle x, BorderStyle y)
    {
        return !IsEqual(x, y);
    }

    /// <summary>
    /// Converts one value into each side type and passes them through the validating constructor,
    /// so its keyword checks apply to the converted sides.
    /// </summary>
    public static BorderStyle FromToken(BorderStyle2 a)
    {
        return new BorderStyle(BorderTopStyle.FromKeyword(a), BorderRightStyle.FromRuleValue(a), BorderBottomStyle.FromStandard(a), BorderLeftStyle.FromStandard(a));
    }
}
