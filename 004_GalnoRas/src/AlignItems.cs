/*
 * Holds a CSS align-items value packed into a single byte and turns it back into CSS text. The low
 * three bits tag the form: 0 to 4 are plain keywords, 5 marks a baseline position and 6 marks a
 * self-position with an optional overflow prefix. The two factory methods pack enum operands above
 * the tag, and GetCssText unpacks the same layout, so the bit positions in both must stay in step.
 * Equality and hashing compare only the byte.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal struct AlignItems : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<AlignItems>
{
	public const string Name = "align-items";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte value;

	private AlignItems(byte raw)
	{
		value = raw;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly AlignItems Normal = new AlignItems(0);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly AlignItems Stretch = new AlignItems(1);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly AlignItems Inherit = new AlignItems(2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly AlignItems Initial = new AlignItems(3);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly AlignItems Unset = new AlignItems(4);

	[SpecialName]
	public string PropertyName()
	{
		return "align-items";
	}

	[SpecialName]
	public bool IsValid()
	{
		return false;
	}

	[SpecialName]
	public CssValueKind GetValueKind()
	{
		return CssValueKind.Keyword;
	}

	[SpecialName]
	public bool IsNormal()
	{
		return value == 0;
	}

	[SpecialName]
	public bool IsGlobalKeyword()
	{
		// Values 2, 3 and 4 are inherit, initial and unset. Normal, stretch and the packed forms
		// with tags 5 and 6 are not global.
		if (value >= 2)
		{
			return value <= 4;
		}
		return false;
	}

	private bool IsBaselineKind()
	{
		// Only the tag bits are masked, so 13 (operand 1 shifted left by three, plus 5) counts as
		// a baseline.
		return (value & 7) == 5;
	}

	private bool IsSelfPositionKind()
	{
		return (value & 7) == 6;
	}

	[SpecialName]
	public string GetCssText()
	{
		// Values 0 to 4 are matched directly. Anything else is decoded by its tag bits, and a tag
		// other than 5 or 6 reaches the final exception.
		switch (value)
		{
		case 0:
			return "normal";
		case 1:
			return "stretch";
		case 2:
			return "inherit";
		case 3:
			return "initial";
		case 4:
			return "unset";
		default:
			if (this.IsBaselineKind())
			{
				switch ((HashAlgorithmKind)(value >> 3))
				{
				case HashAlgorithmKind.Baseline:
					return "baseline";
				case HashAlgorithmKind.FirstBaseline:
					return "first baseline";
				case HashAlgorithmKind.LastBaseline:
					return "last baseline";
				default:
				{
					int num = value >> 3;
					throw new InvalidOperationException(string.Format("Internal error - Cannot properly convert number '{0}' to the valid value of BaselinePosition enum", num.ToString()));
				}
				}
			}
			if (this.IsSelfPositionKind())
			{
				// Bits 6 and 7 hold the overflow operand. Its text, when present, ends in a space
				// so that it joins the position word.
				byte b = (byte)(value >> 6);
				string text;
				switch ((DrawingMode)b)
				{
				case DrawingMode.Default:
					text = string.Empty;
					break;
				case DrawingMode.Safe:
					text = "safe ";
					break;
				case DrawingMode.Unsafe:
					text = "unsafe ";
					break;
				default:
					throw new InvalidOperationException(string.Format("Internal error - Cannot properly convert number '{0}' to the valid value of OverflowPosition enum", b.ToString()));
				}
				// Mask 0x38 keeps bits 3 to 5. For 86: 86 >> 6 is 1, (86 & 0x38) >> 3 is 2, and 86
				// & 7 is 6.
				byte b2 = (byte)((value & 0x38) >> 3);
				switch ((ShapeKind6)b2)
				{
				case ShapeKind6.Center:
					text += "center";
					break;
				case ShapeKind6.Start:
					text += "start";
					break;
				case ShapeKind6.End:
					text += "end";
					break;
				case ShapeKind6.SelfStart:
					text += "self-start";
					break;
				case ShapeKind6.SelfEnd:
					text += "self-end";
					break;
				case ShapeKind6.FlexStart:
					text += "flex-start";
					break;
				case ShapeKind6.FlexEnd:
					text += "flex-end";
					break;
				default:
					throw new InvalidOperationException(string.Format("Internal error - Cannot properly convert number '{0}' to the valid value of SelfPosition enum", b2.ToString()));
				}
				return text;
			}
			throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", value));
		}
	}

	public string ToCssString(IStringAttributes p)
	{
		return HtmlSerializer.FormatCssDeclaration("align-items", GetCssText(), p);
	}

	public void WriteCss(IStringAttributes p, global::System.IO.TextWriter writer)
	{
		HtmlSerializer.WriteCssDeclaration("align-items", GetCssText(), p, writer);
	}

	public bool Equals(AlignItems other)
	{
		return value == other.value;
	}

	public static bool operator ==(AlignItems left, AlignItems right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(AlignItems left, AlignItems right)
	{
		return !left.Equals(right);
	}

	bool IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// Boxes the argument into the object overload, so any IValueItem that is not an AlignItems
		// compares unequal.
		return Equals((object)other);
	}

	public override bool Equals(object other)
	{
		if (Validator.IsNull(other))
		{
			return false;
		}
		if (!(other is AlignItems))
		{
			return false;
		}
		return Equals((AlignItems)other);
	}

	public override int GetHashCode()
	{
		return value.GetHashCode();
	}

	public static AlignItems FromBaselinePosition(HashAlgorithmKind s)
	{
		if (!Enum.IsDefined(typeof(HashAlgorithmKind), s))
		{
			throw new InvalidEnumArgumentException("baselinePosition", (int)s, s.GetType());
		}
		// Shifts the operand above the tag, so operand 1 gives 1 << 3 | 5 = 13, and GetCssText
		// reads it back as value >> 3.
		return new AlignItems((byte)((byte)s << 3 | 5));
	}

	public static AlignItems FromOverflowAndSelfPosition(DrawingMode p, ShapeKind6 t)
	{
		if (!Enum.IsDefined(typeof(DrawingMode), p))
		{
			throw new InvalidEnumArgumentException("overflowPosition", (int)p, p.GetType());
		}
		if (!Enum.IsDefined(typeof(ShapeKind6), t))
		{
			throw new InvalidEnumArgumentException("selfPosition", (int)t, t.GetType());
		}
		// Places the overflow operand in bits 6 and 7 and the self-position in bits 3 to 5. With
		// operands 1 and 2 the byte is 64 | 16 | 6 = 86. Both arguments are first checked against
		// their enum definitions.
		return new AlignItems((byte)((byte)p << 6 | (byte)t << 3 | 6));
	}
}
