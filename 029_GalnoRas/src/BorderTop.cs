/*
 * Represents a border-top shorthand built from three parts: a style, a BorderTopWidth held in
 * _color and a BorderTopColor held in _width. IsDefault and HasKeyword hold only when all three
 * parts agree. The setters refuse parts that carry a keyword. GetValueText joins the part texts,
 * and both Serialize overloads write that text under the property tag.
 */
using System;
using System.IO;

internal sealed class BorderTop : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<BorderTop>
{
	public const string Name = "border-top";

	private BorderTopStyle _style;

	private BorderTopWidth _color;

	private BorderTopColor _width;

	/// <summary>
	/// Starts with a style made from the None keyword, _color set to BorderTopWidth.Inherit and
	/// _width set to BorderTopColor.Initial. Neither constructor checks HasKeyword on its parts,
	/// unlike the setters.
	/// </summary>
	public BorderTop()
	{
		_style = BorderTopStyle.FromKeyword(BorderStyle2.None);
		_color = BorderTopWidth.Inherit;
		_width = BorderTopColor.Initial;
	}

	public BorderTop(BorderTopStyle style, BorderTopWidth color, BorderTopColor width)
	{
		_style = style;
		_color = color;
		_width = width;
	}

	public string GetPropertyName()
	{
		return StringTable.Lookup(678580135);
	}

	public bool HasContent()
	{
		return false;
	}

	public ValueKind2 ValueCategory()
	{
		return ValueKind2.Shorthand;
	}

	/// <summary>
	/// True only when each of the three parts reports IsDefault.
	/// </summary>
	public bool IsDefault()
	{
		if (_style.IsDefault() && ((CssValue)_color).IsDefault())
		{
			return ((CssValueBase)_width).IsDefault();
		}
		return false;
	}

	public bool HasKeyword()
	{
		if (_style.HasKeyword() && ((CssValue)_color).HasKeyword())
		{
			return ((CssValueBase)_width).HasKeyword();
		}
		return false;
	}

	public BorderTopStyle Style()
	{
		return _style;
	}

	/// <summary>
	/// A style whose HasKeyword is true is rejected with an ArgumentException and _style stays
	/// unchanged. Color and Width apply the same rule to their parts.
	/// </summary>
	public void Style(BorderTopStyle style)
	{
		if (style.HasKeyword())
		{
			throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678574513)), StringTable.Lookup(678580150));
		}
		_style = style;
	}

	public BorderTopWidth Color()
	{
		return _color;
	}

	public void Color(BorderTopWidth color)
	{
		if (((CssValue)color).HasKeyword())
		{
			throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678574490)), StringTable.Lookup(678580099));
		}
		_color = color;
	}

	public BorderTopColor Width()
	{
		return _width;
	}

	public void Width(BorderTopColor width)
	{
		if (((CssValueBase)width).HasKeyword())
		{
			throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678574663)), StringTable.Lookup(678580120));
		}
		_width = width;
	}

	/// <summary>
	/// An invalid style counts as custom. A valid one is custom unless its keyword is None, so the
	/// default constructor's style gives false.
	/// </summary>
	public bool HasCustomStyle()
	{
		if (_style.IsValid())
		{
			return _style.ToKeyword() != BorderStyle2.None;
		}
		return true;
	}

	/// <summary>
	/// The part texts go into the format in the order _color, _style, _width.
	/// </summary>
	public string GetValueText()
	{
		return string.Format(StringTable.Lookup(678578862), ((CssValue)_color).GetValueText(), _style.GetValueText(), ((CssValueBase)_width).GetValueText());
	}

	public string Serialize(LayoutState state)
	{
		return MarkupWriter.RenderTag(StringTable.Lookup(678580135), GetValueText(), state);
	}

	public void Serialize(LayoutState state, TextWriter writer)
	{
		MarkupWriter.WriteTag(StringTable.Lookup(678580135), GetValueText(), state, writer);
	}

	/// <summary>
	/// Reference equality comes first, so the same instance or two nulls match, and a single null
	/// never does. Otherwise each part is compared with its own == operator.
	/// </summary>
	private static bool AreEqual(BorderTop left, BorderTop right)
	{
		if ((object)left == right)
		{
			return true;
		}
		if ((object)right == null)
		{
			return false;
		}
		if ((object)left == null)
		{
			return false;
		}
		if (left._style == right._style && left._color == right._color)
		{
			return left._width == right._width;
		}
		return false;
	}

	public bool Equals(BorderTop other)
	{
		return AreEqual(this, other);
	}

	/// <summary>
	/// Goes through Equals(object), so any node that is not a BorderTop compares unequal.
	/// </summary>
	bool IEquatable<ITextNode>.Equals(ITextNode other)
	{
		return ((object)this).Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		BorderTop other = obj as BorderTop;
		return AreEqual(this, other);
	}

	/// <summary>
	/// Seeds with the style hash, then folds in _color and _width by multiplying by 31 at each
	/// step. The unchecked block lets the product wrap on overflow instead of throwing.
	/// </summary>
	public override int GetHashCode()
	{
		unchecked
		{
			int hash = System.Collections.Generic.EqualityComparer<BorderTopStyle>.Default.GetHashCode(this._style);
			hash = hash * 31 + System.Collections.Generic.EqualityComparer<BorderTopWidth>.Default.GetHashCode(this._color);
			hash = hash * 31 + System.Collections.Generic.EqualityComparer<BorderTopColor>.Default.GetHashCode(this._width);
			return hash;
		}
	}

	public static bool operator ==(BorderTop left, BorderTop right)
	{
		return AreEqual(left, right);
	}

	public static bool operator !=(BorderTop left, BorderTop right)
	{
		return !AreEqual(left, right);
	}
}
