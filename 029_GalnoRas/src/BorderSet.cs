/*
 * Models a four-sided border: a style, width and color for each of top, right, bottom and left, or
 * one of three whole-value keywords held in variant (1, 2, 3 for Inherit, Initial, Unset). Group
 * accessors (Widths, Styles, Colors) and per-side accessors convert between the stored fields and
 * side-specific wrapper types, refusing keyword wrappers so keyword state lives only in variant.
 * CssText and Serialize pick an output form in the same order: keyword first, then all three
 * groups accepted by Validation.AllEqual, then exactly one side with a style other than None, then
 * anything else. Equality compares variant and all twelve side fields.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;

internal sealed class BorderSet : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<BorderSet>
{
	public const string Name = "border";
	private readonly byte variant;
	private BorderStyle2 topStyle;
	private BorderStyle2 rightStyle;
	private BorderStyle2 bottomStyle;
	private BorderStyle2 leftStyle;
	private LengthOrKeyword topWidth;
	private LengthOrKeyword rightWidth;
	private LengthOrKeyword bottomWidth;
	private LengthOrKeyword leftWidth;
	private CssColor topColor;
	private CssColor rightColor;
	private CssColor bottomColor;
	private CssColor leftColor;

	/// <summary>
	/// Used only for the keyword singletons below; the side fields keep their type defaults, and
	/// CssText and Serialize test variant before reading them.
	/// </summary>
	private BorderSet(byte kind)
	{
		variant = kind;
	}

	/// <summary>
	/// The concrete starting value: every side has style None, width LengthOrKeyword.Initial and
	/// color CssColor.CurrentColor2; Reset restores a single side to these same three values.
	/// </summary>
	public BorderSet()
	{
		variant = 0;
		topStyle = BorderStyle2.None;
		rightStyle = BorderStyle2.None;
		bottomStyle = BorderStyle2.None;
		leftStyle = BorderStyle2.None;
		topWidth = LengthOrKeyword.Initial;
		rightWidth = LengthOrKeyword.Initial;
		bottomWidth = LengthOrKeyword.Initial;
		leftWidth = LengthOrKeyword.Initial;
		topColor = CssColor.CurrentColor2;
		rightColor = CssColor.CurrentColor2;
		bottomColor = CssColor.CurrentColor2;
		leftColor = CssColor.CurrentColor2;
	}

	/// <summary>
	/// widths (a BorderStyle) supplies the four styles, styles (a BorderWidth) the four widths and
	/// colors the four colors; all null and keyword checks run before any field is assigned.
	/// </summary>
	public BorderSet(BorderStyle widths, BorderWidth styles, BorderColor colors)
	{
		if (widths == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678589688));
		}

		if (styles == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678589685));
		}

		if (colors == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678589634));
		}

		if (widths.IsKeyword())
		{
			throw new ArgumentException(StringTable.Lookup(678589663), StringTable.Lookup(678589449));
		}

		if (styles.IsKeyword())
		{
			throw new ArgumentException(StringTable.Lookup(678589446), StringTable.Lookup(678589552));
		}

		if (colors.IsKeyword())
		{
			throw new ArgumentException(StringTable.Lookup(678589517), StringTable.Lookup(678579135));
		}

		variant = 0;
		// Each side wrapper reaches the shared BorderStyle2 through its own conversion (ToKeyword,
		// ToRuleValue, ToStandardValue); Widths(BorderStyle) repeats this mapping, so a change
		// here must be made there too.
		topStyle = widths.GetTop().ToKeyword();
		rightStyle = widths.GetRight().ToRuleValue();
		bottomStyle = widths.GetBottom().ToStandardValue();
		leftStyle = widths.GetLeft().ToStandardValue();
		topWidth = styles.GetTop().RequireData();
		rightWidth = styles.GetRight().RequireData();
		bottomWidth = styles.GetBottom().RequireData();
		leftWidth = styles.GetLeft().RequireData();
		topColor = colors.Top().GetValue();
		rightColor = colors.Right().GetValue();
		bottomColor = colors.Bottom().GetValue();
		leftColor = colors.Left().GetValue();
	}

	public static readonly BorderSet Inherit = new BorderSet(1);
	public static readonly BorderSet Initial = new BorderSet(2);
	public static readonly BorderSet Unset = new BorderSet(3);

	
	public string GetPropertyName()
	{
		return StringTable.Lookup(678576036);
	}

	
	public bool HasContent()
	{
		return false;
	}

	
	public ValueKind2 ValueCategory()
	{
		return ValueKind2.Border;
	}

	
	/// <summary>
	/// Only a concrete instance (variant 0) can pass: every style None, every width a keyword and
	/// every color current color; the three keyword singletons always return false.
	/// </summary>
	public bool IsDefault()
	{
		return variant == 0 && topStyle.IsNone() && rightStyle.IsNone() && bottomStyle.IsNone() && leftStyle.IsNone() && topWidth.IsKeyword() && rightWidth.IsKeyword() && bottomWidth.IsKeyword() && leftWidth.IsKeyword() && topColor.IsCurrentColor() && rightColor.IsCurrentColor() && bottomColor.IsCurrentColor() && leftColor.IsCurrentColor();
	}

	
	/// <summary>
	/// Only Inherit, Initial and Unset satisfy this, since the public constructors set variant to
	/// 0.
	/// </summary>
	public bool IsKeyword()
	{
		return variant >= 1 && variant <= 3;
	}

	public BorderTopStyle Top()
	{
		return BorderTopStyle.FromKeyword(topStyle);
	}

	/// <summary>
	/// Like every per-side setter, this refuses a wrapper whose keyword test is true with
	/// ArgumentException, because the side fields hold only concrete values and a keyword border
	/// exists only as variant.
	/// </summary>
	public void Top(BorderTopStyle value)
	{
		if (value.IsKeyword())
		{
			throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678579092));
		}

		topStyle = value.ToKeyword();
	}

	public BorderRightStyle Right()
	{
		return BorderRightStyle.FromRuleValue(rightStyle);
	}

	public void Right(BorderRightStyle value)
	{
		if (value.IsKeyword())
		{
			throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678579169));
		}

		rightStyle = value.ToRuleValue();
	}
	public BorderBottomStyle Bottom()
	{
		return BorderBottomStyle.FromStandard(bottomStyle);
	}

	public void Bottom(BorderBottomStyle value)
	{
		if (value.IsKeyword())
		{
			throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678579198));
		}

		bottomStyle = value.ToStandardValue();
	}
	public BorderLeftStyle Left()
	{
		return BorderLeftStyle.FromStandard(leftStyle);
	}

	public void Left(BorderLeftStyle value)
	{
		if (value.IsKeyword())
		{
			throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678579147));
		}

		leftStyle = value.ToStandardValue();
	}

	/// <summary>
	/// Reads and writes topWidth, not topStyle; the same pattern holds for RightStyle, BottomStyle
	/// and LeftStyle.
	/// </summary>
	public BorderTopWidth TopStyle()
	{
		return BorderTopWidth.FromInternal(topWidth);
	}

	public void TopStyle(BorderTopWidth value)
	{
		if (value.IsKeyword())
		{
			throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678579136));
		}

		topWidth = value.RequireData();
	}

	public BorderRightWidth RightStyle()
	{
		return BorderRightWidth.FromKeyword(rightWidth);
	}

	public void RightStyle(BorderRightWidth value)
	{
		if (value.IsKeyword())
		{
			throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678579165));
		}

		rightWidth = value.RequireData();
	}

	public BorderColor3 BottomStyle()
	{
		return BorderColor3.FromValue(bottomWidth);
	}

	public void BottomStyle(BorderColor3 value)
	{
		if (value.IsKeyword())
		{
			throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678578986));
		}

		bottomWidth = value.RequireData();
	}

	public BorderLeftWidth LeftStyle()
	{
		return BorderLeftWidth.FromKind(leftWidth);
	}

	public void LeftStyle(BorderLeftWidth value)
	{
		if (value.IsKeyword())
		{
			throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678578983));
		}

		leftWidth = value.RequireData();
	}

	public BorderTopColor TopColor()
	{
		return BorderTopColor.FromColor(topColor);
	}

	/// <summary>
	/// Color setters test HasKeyword instead of IsKeyword but keep the same rule: a keyword color
	/// is refused, otherwise GetValue is stored.
	/// </summary>
	public void TopColor(BorderTopColor value)
	{
		if (value.HasKeyword())
		{
			throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678579004));
		}

		topColor = value.GetValue();
	}

	public BorderRightColorProperty RightColor()
	{
		return BorderRightColorProperty.FromValue(rightColor);
	}

	public void RightColor(BorderRightColorProperty value)
	{
		if (value.HasKeyword())
		{
			throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678578953));
		}

		rightColor = value.GetValue();
	}

	public BorderBottomColor BottomColor()
	{
		return BorderBottomColor.FromValue(bottomColor);
	}

	public void BottomColor(BorderBottomColor value)
	{
		if (value.HasKeyword())
		{
			throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678578950));
		}

		bottomColor = value.GetValue();
	}

	public BorderColor2 LeftColor()
	{
		return BorderColor2.FromValue(leftColor);
	}

	public void LeftColor(BorderColor2 value)
	{
		if (value.HasKeyword())
		{
			throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678578963));
		}

		leftColor = value.GetValue();
	}

	/// <summary>
	/// Assembles a new BorderStyle on every call from the four stored styles in top, right, bottom,
	/// left order.
	/// </summary>
	public BorderStyle Widths()
	{
		return new BorderStyle(topStyle, rightStyle, bottomStyle, leftStyle);
	}

	/// <summary>
	/// The null check comes before the keyword check, so null raises ArgumentNullException rather
	/// than ArgumentException; all four sides are replaced together.
	/// </summary>
	public void Widths(BorderStyle widths)
	{
		if (widths == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678579048));
		}

		if (widths.IsKeyword())
		{
			throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678579045));
		}

		topStyle = widths.GetTop().ToKeyword();
		rightStyle = widths.GetRight().ToRuleValue();
		bottomStyle = widths.GetBottom().ToStandardValue();
		leftStyle = widths.GetLeft().ToStandardValue();
	}

	public BorderWidth Styles()
	{
		return new BorderWidth(topWidth, rightWidth, bottomWidth, leftWidth);
	}

	public void Styles(BorderWidth styles)
	{
		if (styles == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678579058));
		}

		if (styles.IsKeyword())
		{
			throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678579023));
		}

		topWidth = styles.GetTop().RequireData();
		rightWidth = styles.GetRight().RequireData();
		bottomWidth = styles.GetBottom().RequireData();
		leftWidth = styles.GetLeft().RequireData();
	}

	public BorderColor Colors()
	{
		return new BorderColor(topColor, rightColor, bottomColor, leftColor);
	}

	public void Colors(BorderColor colors)
	{
		if (colors == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678579012));
		}

		if (colors.IsKeyword())
		{
			throw new ArgumentException(StringTable.Lookup(678579124), StringTable.Lookup(678579025));
		}

		topColor = colors.Top().GetValue();
		rightColor = colors.Right().GetValue();
		bottomColor = colors.Bottom().GetValue();
		leftColor = colors.Left().GetValue();
	}

	/// <summary>
	/// Each of these three passes one group's four values, in top, right, bottom, left order, to
	/// Validation.AllEqual; CssText and Serialize need all three true to use the combined form. A
	/// default instance stores one value on all four sides of each group.
	/// </summary>
	public bool WidthsUnset()
	{
		return Validation.AllEqual(new BorderStyle2[] { topStyle, rightStyle, bottomStyle, leftStyle });
	}

	public bool StylesUnset()
	{
		return Validation.AllEqual(new LengthOrKeyword[] { topWidth, rightWidth, bottomWidth, leftWidth });
	}

	public bool ColorsUnset()
	{
		return Validation.AllEqual(new CssColor[] { topColor, rightColor, bottomColor, leftColor });
	}

	/// <summary>
	/// Reaches only the style of a side. Unlike the style setters, the setter stores the value with
	/// no keyword check, and a Side outside the four cases throws InvalidEnumArgumentException in
	/// both get and set.
	/// </summary>
	public BorderStyle2 this[GalnoRas.HtmlCss.Css.DataTypes.Side side]
	{
		get
		{
			switch (side)
			{
				case GalnoRas.HtmlCss.Css.DataTypes.Side.Top:
					return topStyle;
				case GalnoRas.HtmlCss.Css.DataTypes.Side.Right:
					return rightStyle;
				case GalnoRas.HtmlCss.Css.DataTypes.Side.Bottom:
					return bottomStyle;
				case GalnoRas.HtmlCss.Css.DataTypes.Side.Left:
					return leftStyle;
				default:
					throw new InvalidEnumArgumentException(StringTable.Lookup(678489405), (int)side, side.GetType());
			}
		}

		set
		{
			switch (side)
			{
				case GalnoRas.HtmlCss.Css.DataTypes.Side.Top:
					topStyle = value;
					break;
				case GalnoRas.HtmlCss.Css.DataTypes.Side.Right:
					rightStyle = value;
					break;
				case GalnoRas.HtmlCss.Css.DataTypes.Side.Bottom:
					bottomStyle = value;
					break;
				case GalnoRas.HtmlCss.Css.DataTypes.Side.Left:
					leftStyle = value;
					break;
				default:
					throw new InvalidEnumArgumentException(StringTable.Lookup(678489405), (int)side, side.GetType());
			}
		}
	}

	/// <summary>
	/// Collects sides whose style is neither None nor Hidden, so a Hidden side is left out here,
	/// while HasTop and its peers, which test only None, count it. Each flag is added at most once.
	/// </summary>
	public SideFlags SpecifiedSides()
	{
		SideFlags sides = SideFlags.None;
		if (topStyle != BorderStyle2.None && topStyle != BorderStyle2.Hidden)
		{
			sides += SideFlags.Top;
		}

		if (rightStyle != BorderStyle2.None && rightStyle != BorderStyle2.Hidden)
		{
			sides += SideFlags.Right;
		}

		if (bottomStyle != BorderStyle2.None && bottomStyle != BorderStyle2.Hidden)
		{
			sides += SideFlags.Bottom;
		}

		if (leftStyle != BorderStyle2.None && leftStyle != BorderStyle2.Hidden)
		{
			sides += SideFlags.Left;
		}

		return sides;
	}

	public bool HasAnySide()
	{
		return SpecifiedSides().CountSides() > 0;
	}

	public bool HasTop()
	{
		return topStyle != BorderStyle2.None;
	}

	public bool HasRight()
	{
		return rightStyle != BorderStyle2.None;
	}

	public bool HasBottom()
	{
		return bottomStyle != BorderStyle2.None;
	}

	public bool HasLeft()
	{
		return leftStyle != BorderStyle2.None;
	}

	/// <summary>
	/// Packs one side's style, width and color into that side's own declaration type; CssText and
	/// Serialize use these when exactly one side has a style.
	/// </summary>
	public BorderTop TopSide()
	{
		return new BorderTop(Top(), TopStyle(), BorderTopColor.FromColor(topColor));
	}

	public RightBorder RightSide()
	{
		return new RightBorder(Right(), RightStyle(), BorderRightColorProperty.FromValue(rightColor));
	}

	public BorderBottomStyle2 BottomSide()
	{
		return new BorderBottomStyle2(Bottom(), BottomStyle(), BorderBottomColor.FromValue(bottomColor));
	}

	public BorderLeftDeclaration LeftSide()
	{
		return new BorderLeftDeclaration(Left(), LeftStyle(), BorderColor2.FromValue(leftColor));
	}

	/// <summary>
	/// A Side outside the four cases matches no branch and changes nothing, with no exception,
	/// unlike the indexer.
	/// </summary>
	public void Reset(GalnoRas.HtmlCss.Css.DataTypes.Side side)
	{
		switch (side)
		{
			case GalnoRas.HtmlCss.Css.DataTypes.Side.Top:
				topStyle = BorderStyle2.None;
				topWidth = LengthOrKeyword.Initial;
				topColor = CssColor.CurrentColor2;
				break;
			case GalnoRas.HtmlCss.Css.DataTypes.Side.Right:
				rightStyle = BorderStyle2.None;
				rightWidth = LengthOrKeyword.Initial;
				rightColor = CssColor.CurrentColor2;
				break;
			case GalnoRas.HtmlCss.Css.DataTypes.Side.Bottom:
				bottomStyle = BorderStyle2.None;
				bottomWidth = LengthOrKeyword.Initial;
				bottomColor = CssColor.CurrentColor2;
				break;
			case GalnoRas.HtmlCss.Css.DataTypes.Side.Left:
				leftStyle = BorderStyle2.None;
				leftWidth = LengthOrKeyword.Initial;
				leftColor = CssColor.CurrentColor2;
				break;
		}
	}
	
	/// <summary>
	/// Tries the forms in a fixed order: keyword text for variants 1 to 3; then one combined format
	/// of the Styles(), Widths() and Colors() text when all three group checks pass; then a prefix
	/// plus one side's text when only that side's style is not None. Any other mix, such as top and
	/// left both styled while a group check is false, reaches the InvalidOperationException.
	/// </summary>
	public string CssText()
	{
		if (variant == 1)
		{
			return StringTable.Lookup(678468093);
		}

		if (variant == 2)
		{
			return StringTable.Lookup(678468047);
		}

		if (variant == 3)
		{
			return StringTable.Lookup(678467897);
		}

		if (ColorsUnset() && WidthsUnset() && StylesUnset())
		{
			return string.Format(StringTable.Lookup(678578862), Styles().CssText(), Widths().CssText(), Colors().CssText());
		}

		if (HasTop() && !HasRight() && !HasBottom() && !HasLeft())
		{
			return StringTable.Lookup(678578876) + TopSide().CssText();
		}

		if (!HasTop() && HasRight() && !HasBottom() && !HasLeft())
		{
			return StringTable.Lookup(678578817) + RightSide().CssText();
		}

		if (!HasTop() && !HasRight() && HasBottom() && !HasLeft())
		{
			return StringTable.Lookup(678578836) + BottomSide().ToCssString();
		}

		if (!HasTop() && !HasRight() && !HasBottom() && HasLeft())
		{
			return StringTable.Lookup(678578942) + LeftSide().CssText();
		}

		throw new InvalidOperationException(StringTable.Lookup(678578882));
	}

	/// <summary>
	/// Disposing a StringWriter leaves its StringBuilder readable, so the text is taken from
	/// builder after the finally block.
	/// </summary>
	public string Serialize(LayoutState state)
	{
		StringBuilder builder = new StringBuilder();
		StringWriter writer = new StringWriter(builder);
		try
		{
			Serialize(state, writer);
		}
		finally
		{
			writer.Dispose();
		}
		return builder.ToString();
	}

	/// <summary>
	/// Follows CssText's branch order, but where CssText throws, the last branch writes the
	/// Styles(), Widths() and Colors() groups separately and drops colors when they report IsAllSet
	/// or IsDefault. Only the keyword and combined branches set css, which MarkupWriter.WriteTag
	/// then wraps under the property name; the single-side branches write through their own
	/// Serialize and leave css null.
	/// </summary>
	public void Serialize(LayoutState state, TextWriter writer)
	{
		string css;
		if (variant == 1)
		{
			css = StringTable.Lookup(678468093);
		}
		else if (variant == 2)
		{
			css = StringTable.Lookup(678468047);
		}
		else if (variant == 3)
		{
			css = StringTable.Lookup(678467897);
		}
		else if (ColorsUnset() && WidthsUnset() && StylesUnset())
		{
			// The colors text, with a looked-up prefix, fills the third slot only when IsAllSet is
			// false; otherwise the slot is empty.
			css = string.Format(StringTable.Lookup(678578708), Styles().CssText(), Widths().CssText(), Colors().IsAllSet() ? string.Empty : StringTable.Lookup(678437205) + Colors().CssText());
		}
		else if (HasTop() && !HasRight() && !HasBottom() && !HasLeft())
		{
			TopSide().Serialize(state, writer);
			css = null;
		}
		else if (!HasTop() && HasRight() && !HasBottom() && !HasLeft())
		{
			RightSide().Serialize(state, writer);
			css = null;
		}
		else if (!HasTop() && !HasRight() && HasBottom() && !HasLeft())
		{
			BottomSide().Serialize(state, writer);
			css = null;
		}
		else if (!HasTop() && !HasRight() && !HasBottom() && HasLeft())
		{
			LeftSide().Serialize(state, writer);
			css = null;
		}
		else
		{
			Styles().Serialize(state, writer);
			Widths().Serialize(state, writer);
			if (!Colors().IsAllSet() && !Colors().IsDefault())
			{
				Colors().Serialize(state, writer);
			}
			css = null;
		}

		if (css != null)
		{
			MarkupWriter.WriteTag(StringTable.Lookup(678576036), css, state, writer);
		}
	}

	/// <summary>
	/// Null-safe: two nulls are equal and exactly one null is not. Otherwise the variant and all
	/// twelve side fields must match.
	/// </summary>
	private static bool AreEqual(BorderSet a, BorderSet b)
	{
		if (ReferenceEquals(a, b))
		{
			return true;
		}

		if (ReferenceEquals(null, b))
		{
			return false;
		}

		if (ReferenceEquals(null, a))
		{
			return false;
		}

		return a.variant == b.variant
		       && a.topStyle == b.topStyle
		       && a.rightStyle == b.rightStyle
		       && a.bottomStyle == b.bottomStyle
		       && a.leftStyle == b.leftStyle
		       && a.topWidth == b.topWidth
		       && a.rightWidth == b.rightWidth
		       && a.bottomWidth == b.bottomWidth
		       && a.leftWidth == b.leftWidth
		       && a.topColor == b.topColor
		       && a.rightColor == b.rightColor
		       && a.bottomColor == b.bottomColor
		       && a.leftColor == b.leftColor;
	}

	public bool Equals(BorderSet other)
	{
		return AreEqual(this, other);
	}

	/// <summary>
	/// An ITextNode argument cannot bind to Equals(BorderSet), so this resolves to the object
	/// override below.
	/// </summary>
	bool IEquatable<ITextNode>.Equals(ITextNode o)
	{
		return Equals(o);
	}

	/// <summary>
	/// A non-BorderSet argument becomes null through as, and AreEqual then returns false because
	/// this is never null.
	/// </summary>
	public override bool Equals(object o)
	{
		if (o == null)
		{
			return false;
		}

		var other = o as BorderSet;
		return AreEqual(this, other);
	}

	/// <summary>
	/// Uses only variant, which AreEqual requires to match, so equal instances always hash alike;
	/// every concrete instance hashes to 0.
	/// </summary>
	public override int GetHashCode()
	{
		return variant;
	}

	public static bool operator ==(BorderSet a, BorderSet b)
	{
		return AreEqual(a, b);
	}

	public static bool operator !=(BorderSet a, BorderSet b)
	{
		return !AreEqual(a, b);
	}
}
