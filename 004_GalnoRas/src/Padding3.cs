/*
 * Represents the CSS padding shorthand as either one of three global keywords or four concrete
 * side lengths. A byte state separates the two forms: 0 means the sides hold the value, while 1, 2
 * and 3 stand for initial, inherit and unset and occur only in the shared static instances. Side
 * setters and the public constructor refuse global side values, so keyword state lives only on the
 * shorthand as a whole. ValueText drives both serialization methods, and a single comparison
 * routine backs every equality member.
 */
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System;

sealed class Padding3 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<Padding3>
{
	public const string Name = "padding";

	/// <summary>
	/// 0 for concrete sides; 1, 2 and 3 map to initial, inherit and unset, matching ValueText and
	/// IsGlobal.
	/// </summary>
	private readonly byte state;
	private LengthValue top;
	private LengthValue right;
	private LengthValue bottom;
	private LengthValue left;

	private Padding3()
	{
		state = 0;
		top = LengthValue.Zero;
		right = LengthValue.Zero;
		bottom = LengthValue.Zero;
		left = LengthValue.Zero;
	}

	/// <summary>
	/// Used only for the keyword instances, so their four sides stay at their default values and
	/// carry no meaning.
	/// </summary>
	private Padding3(byte state)
	{
		this.state = state;
	}

	private Padding3(LengthValue top, LengthValue right, LengthValue bottom, LengthValue left)
	{
		state = 0;
		this.top = top;
		this.right = right;
		this.bottom = bottom;
		this.left = left;
	}

	/// <summary>
	/// Throws before storing anything if any of the four given values is global; each side keeps
	/// only its anck() result.
	/// </summary>
	public Padding3(PaddingStyle top, CssPropertyValue2 right, BottomPaddingFactory bottom, PaddingLeftValue left)
	{
		state = 0;
		if (top.IsGlobal() || right.IsGlobal() || left.IsGlobal() || bottom.IsGlobal())
		{
			throw new ArgumentException("All specified padding values should not have global state");
		}

		this.top = top.anck();
		this.right = right.anck();
		this.bottom = bottom.anck();
		this.left = left.anck();
	}

	public static readonly Padding3 Default = new Padding3();
	public static readonly Padding3 Initial = new Padding3((byte) 1);
	public static readonly Padding3 Inherit = new Padding3((byte) 2);
	public static readonly Padding3 Unset = new Padding3((byte) 3);

	public string PropertyName()
	{
		return Name;
	}

	public bool IsValid()
	{
		return false;
	}

	public CssValueKind ValueKind()
	{
		return CssValueKind.Shorthand;
	}

	/// <summary>
	/// Keyword instances are never zero, whatever their sides hold.
	/// </summary>
	public bool IsZero()
	{
		return state == 0
		       && top.IsZero() && right.IsZero() && bottom.IsZero() && left.IsZero();
	}

	public bool IsGlobal()
	{
		return state >= 1 && state <= 3;
	}

	public PaddingStyle GetTop()
	{
		return PaddingStyle.FromValue(top);
	}

	public void SetTop(PaddingStyle value)
	{
		// Rejects a keyword per side because keyword state can only be expressed through the whole
		// shorthand's state.
		if (value.IsGlobal())
		{
			throw new ArgumentException(
				string.Format("Specified {0} should not contain a Global value", "padding-top"), "value");
		}

		top = value.anck();
	}

	public CssPropertyValue2 GetRight()
	{
		return CssPropertyValue2.FromValue(right);
	}

	public void SetRight(CssPropertyValue2 value)
	{
		if (value.IsGlobal())
		{
			throw new ArgumentException(
				string.Format("Specified {0} should not contain a Global value", "padding-right"), "value");
		}

		right = value.anck();
	}

	public BottomPaddingFactory GetBottom()
	{
		return BottomPaddingFactory.awjv(bottom);
	}

	public void SetBottom(BottomPaddingFactory value)
	{
		if (value.IsGlobal())
		{
			throw new ArgumentException(
				string.Format("Specified {0} should not contain a Global value", "padding-bottom"), "value");
		}

		bottom = value.anck();
	}

	public PaddingLeftValue GetLeft()
	{
		return PaddingLeftValue.FromCssValue(left);
	}

	public void SetLeft(PaddingLeftValue value)
	{
		if (value.IsGlobal())
		{
			throw new ArgumentException(
				string.Format("Specified {0} should not contain a Global value", "padding-left"), "value");
		}

		left = value.anck();
	}

	public bool IsUniform()
	{
		// All-zero sides count as uniform without comparing them; otherwise all four sides must
		// compare equal.
		if (IsZero())
		{
			return true;
		}

		LengthValue[] values = new LengthValue[] {top, right, bottom, left};
		return Validator.AllEqual(values);
	}

	public string ValueText()
	{
		// Keywords are checked first, since keyword instances have no meaningful sides to
		// serialize.
		switch (state)
		{
			case 1: return "initial";
			case 2: return "inherit";
			case 3: return "unset";
		}

		// Example: four equal sides serialize as one length; sides 1, 2, 1, 2 give four serialized
		// lengths in top, right, bottom, left order, as unequal sides are never shortened.
		if (IsUniform())
		{
			Length length = top.GetLength();
			return length.SerializeDefault();
		}

		return string.Format(
			"{0} {1} {2} {3}",
			top.GetLength().SerializeDefault(),
			right.GetLength().SerializeDefault(),
			bottom.GetLength().SerializeDefault(),
			left.GetLength().SerializeDefault());
	}

	public string ToCssString(IStringAttributes attributes)
	{
		return HtmlSerializer.FormatCssDeclaration(Name, ValueText(), attributes);
	}

	public void WriteCss(IStringAttributes attributes, System.IO.TextWriter writer)
	{
		HtmlSerializer.WriteCssDeclaration(Name, ValueText(), attributes, writer);
	}

	/// <summary>
	/// Compares the state and the four sides. A null first with a non-null second is unequal.
	/// </summary>
	private static bool AreEqual(Padding3 first, Padding3 second)
	{
		// Covers the same instance and two null references alike.
		if (ReferenceEquals(first, second))
		{
			return true;
		}

		if ((object) second == null)
		{
			return false;
		}

		// Sides are compared with LengthValue's == operator, after the states match.
		return (object) first == null ? false
			: first.state == second.state
			  && first.top == second.top && first.right == second.right && first.bottom == second.bottom && first.left == second.left;
	}

	public bool Equals(Padding3 other)
	{
		return AreEqual(this, other);
	}

	bool IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// Goes through Equals(object), so any item that is not a Padding3 compares unequal.
		return Equals((object) other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}

		if (obj is Padding3 other)
		{
			return AreEqual(this, other);
		}

		return false;
	}

	public static bool operator ==(Padding3 first, Padding3 second)
	{
		return AreEqual(first, second);
	}

	public static bool operator !=(Padding3 first, Padding3 second)
	{
		return !AreEqual(first, second);
	}

	/// <summary>
	/// The same side value on all four sides makes IsUniform true, so ValueText emits a single
	/// length.
	/// </summary>
	public static Padding3 CreateUniform(Length length)
	{
		var value = LengthValue.FromLength(length);
		return new Padding3(value, value, value, value);
	}

	public static Padding3 CreateFromValue(LengthValue value)
	{
		return new Padding3(value, value, value, value);
	}
}
