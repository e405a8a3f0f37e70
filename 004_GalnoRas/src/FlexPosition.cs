/*
 * Packs a CSS align-content value into one byte and renders it back as keyword text. The low three
 * bits tag the form. Tag 0 is the all-zero default, shown as "normal". Tag 4 is a content
 * distribution stored from bit 3 up. Tag 5 is an overflow position in bits 6–7 with a content
 * position in bits 3–5. The two factory methods validate their enum arguments and build the byte,
 * Status decodes it by the same layout, and equality and hashing compare only that byte.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using GalnoRas.Viewer.HtmlCss.Css.DataTypes.FlexPositions;

internal struct FlexPosition : IStatusSource, IEquatable<FlexPosition>
{
	/// <summary>
	/// Encoded form; its layout is fixed by the two factories and read back by Status.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte _value;

	private FlexPosition(byte value)
	{
		_value = value;
	}

	/// <summary>
	/// Its byte is 0, which IsBusy reports as true and Status renders as "normal".
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FlexPosition Default = new FlexPosition(0);

	public bool IsBusy
	{
		get
		{
			return _value == 0;
		}
	}

	public CssProperty Progress
	{
		get
		{
			return CssProperty.AlignContent;
		}
	}

	/// <summary>
	/// Tag 4 marks a value built by FromContentDistribution.
	/// </summary>
	private bool IsDistribution()
	{
		return (_value & 7) == 4;
	}

	private bool IsOverflowPosition()
	{
		return (_value & 7) == 5;
	}

	public string Status
	{
		get
		{
			if (IsBusy)
			{
				return "normal";
			}
			string text;
			if (IsDistribution())
			{
				// The shift drops the tag bits; e.g. 20 (binary 10100) has tag 4 and yields
				// distribution 2.
				switch ((ContentDistribution)(byte)(_value >> 3))
				{
				case ContentDistribution.SpaceBetween:
					return "space-between";
				case ContentDistribution.SpaceAround:
					return "space-around";
				case ContentDistribution.SpaceEvenly:
					return "space-evenly";
				case ContentDistribution.Stretch:
					return "stretch";
				}
				throw new InvalidOperationException(string.Format("Internal error - Cannot properly convert number '{0}' to the valid value of ContentDistribution enum", (_value >> 3).ToString()));
			}
			if (IsOverflowPosition())
			{
				// The top two bits hold the overflow prefix, which ends with a space so the
				// position keyword can follow directly.
				byte b = (byte)(_value >> 6);
				switch ((OverflowPosition)b)
				{
				case OverflowPosition.None:
					text = "";
					break;
				case OverflowPosition.Safe:
					text = "safe ";
					break;
				case OverflowPosition.Unsafe:
					text = "unsafe ";
					break;
				default:
					throw new InvalidOperationException(string.Format("Internal error - Cannot properly convert number '{0}' to the valid value of OverflowPosition enum", b.ToString()));
				}
				// Mask 0x38 keeps bits 3–5 only, so the overflow bits do not leak in; e.g. 85
				// gives (85 & 56) >> 3 = 2.
				byte b2 = (byte)((_value & 0x38) >> 3);
				switch ((ContentPosition)b2)
				{
				case ContentPosition.Center:
					text += "center";
					break;
				case ContentPosition.Start:
					text += "start";
					break;
				case ContentPosition.End:
					text += "end";
					break;
				case ContentPosition.FlexStart:
					text += "flex-start";
					break;
				case ContentPosition.FlexEnd:
					text += "flex-end";
					break;
				case ContentPosition.Left:
					text += "left";
					break;
				case ContentPosition.Right:
					text += "right";
					break;
				default:
					throw new InvalidOperationException(string.Format("Internal error - Cannot properly convert number '{0}' to the valid value of ContentPosition enum", b2.ToString()));
				}
				return text;
			}
			// Reached for any nonzero byte whose tag is neither 4 nor 5.
			throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", _value));
		}
	}

	/// <summary>
	/// Boxed comparison shared by both operators and both Equals overloads; a null or
	/// non-FlexPosition argument is unequal.
	/// </summary>
	private static bool AreEqual(FlexPosition left, object right)
	{
		if (right == null || !(right is FlexPosition))
		{
			return false;
		}
		return left._value == ((FlexPosition)right)._value;
	}

	public static bool operator ==(FlexPosition left, FlexPosition right)
	{
		return AreEqual(left, right);
	}

	public static bool operator !=(FlexPosition left, FlexPosition right)
	{
		return !AreEqual(left, right);
	}

	public bool Equals(FlexPosition otherFlexPosition)
	{
		return AreEqual(this, otherFlexPosition);
	}

	public override bool Equals(object otherObject)
	{
		return AreEqual(this, otherObject);
	}

	public override int GetHashCode()
	{
		return _value.GetHashCode();
	}

	public static FlexPosition FromContentDistribution(ContentDistribution contentDistribution)
	{
		if (!Enum.IsDefined(typeof(ContentDistribution), contentDistribution))
		{
			throw new InvalidEnumArgumentException("contentDistribution", (int)(byte)contentDistribution, contentDistribution.GetType());
		}
		// E.g. distribution 2 gives 2 << 3 | 4 = 20.
		return new FlexPosition((byte)((byte)contentDistribution << 3 | 4));
	}

	public static FlexPosition FromOverflowAndPosition(OverflowPosition overflowPosition, ContentPosition contentPosition)
	{
		if (!Enum.IsDefined(typeof(OverflowPosition), overflowPosition))
		{
			throw new InvalidEnumArgumentException("overflowPosition", (int)(byte)overflowPosition, overflowPosition.GetType());
		}
		if (!Enum.IsDefined(typeof(ContentPosition), contentPosition))
		{
			throw new InvalidEnumArgumentException("contentPosition", (int)(byte)contentPosition, contentPosition.GetType());
		}
		// E.g. overflow 1 and position 2 give 64 | 16 | 5 = 85.
		return new FlexPosition((byte)((byte)overflowPosition << 6 | (byte)contentPosition << 3 | 5));
	}
}
