/*
 * Immutable CSS value pairing a horizontal and a vertical length. Outside the struct it is built
 * only through Create or Of, which reject unitless non-zero, negative and percentage lengths.
 * Serialize writes "0" when both parts are unitless zero and writes one length when the parts
 * match. Equality, hashing and both operators compare the two parts.
 */
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal struct SpacingPair : ICssProperty, IEquatable<SpacingPair>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Length horizontal;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Length vertical;

	/// <summary>
	/// Zero is never assigned, so it holds default Length values for both parts and never passes
	/// through Create's checks.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly SpacingPair Zero;

	/// <summary>
	/// True only when both lengths are unitless zero; a zero that carries a unit does not count, so
	/// Serialize writes it out instead of "0".
	/// </summary>
	public bool IsInitial
	{
		get
		{
			if (horizontal.IsUnitlessZero)
			{
				return vertical.IsUnitlessZero;
			}
			return false;
		}
	}

	private SpacingPair(Length horizontal, Length vertical)
	{
		this.horizontal = horizontal;
		this.vertical = vertical;
	}

	public bool ArePartsEqual()
	{
		Length left = this.horizontal;
		return left == this.vertical;
	}

	public Length GetHorizontal()
	{
		return this.horizontal;
	}

	public Length GetVertical()
	{
		return this.vertical;
	}

	public string Serialize()
	{
		if (IsInitial)
		{
			return "0";
		}
		// Matching parts are written once, so two equal lengths give one token; unequal parts give
		// horizontal then vertical, separated by one space.
		if (this.ArePartsEqual())
		{
			return this.horizontal.SerializeDefault();
		}
		return this.horizontal.SerializeDefault() + " " + this.vertical.SerializeDefault();
	}

	public override string ToString()
	{
		return this.Serialize();
	}

	public bool Equals(SpacingPair other)
	{
		if (this.horizontal == other.horizontal)
		{
			return this.vertical == other.vertical;
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (Validator.IsNull(obj))
		{
			return false;
		}
		if (!(obj is SpacingPair))
		{
			return false;
		}
		return Equals((SpacingPair)obj);
	}

	public override int GetHashCode()
	{
		// Multiplication binds tighter than XOR, so the first hash is scaled by 397 first, which
		// keeps swapped pairs such as (a, b) and (b, a) from always hashing alike.
		return this.horizontal.GetHashCode() * 397 ^ this.vertical.GetHashCode();
	}

	public static bool operator ==(SpacingPair left, SpacingPair right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(SpacingPair left, SpacingPair right)
	{
		return !left.Equals(right);
	}

	public static SpacingPair Of(Length value)
	{
		// One length fills both parts and still goes through every check in Create.
		return Create(value, value);
	}

	public static SpacingPair Create(Length horizontal, Length vertical)
	{
		// Checks run in this order, so a value breaking several rules reports the first: unitless
		// non-zero, then negative, then percentage, with horizontal tested before vertical at each
		// step.
		if (horizontal.IsUnitlessNonZero)
		{
			throw new ArgumentOutOfRangeException("horizontal", horizontal, "Horizontal spacing cannot be a unitless non-zero value");
		}
		if (vertical.IsUnitlessNonZero)
		{
			throw new ArgumentOutOfRangeException("vertical", vertical, "Vertical spacing cannot be a unitless non-zero value");
		}
		if (horizontal.IsNegative)
		{
			throw new ArgumentOutOfRangeException("horizontal", horizontal, "Horizontal spacing cannot be a negative value");
		}
		if (vertical.IsNegative)
		{
			throw new ArgumentOutOfRangeException("vertical", vertical, "Vertical spacing cannot be a negative value");
		}
		if (horizontal.UnitType == Length.Unit.Percent)
		{
			throw new ArgumentOutOfRangeException("horizontal", horizontal, "Horizontal spacing cannot be a percentage value");
		}
		if (vertical.UnitType == Length.Unit.Percent)
		{
			throw new ArgumentOutOfRangeException("vertical", vertical, "Vertical spacing cannot be a percentage value");
		}
		return new SpacingPair(horizontal, vertical);
	}
}
