/*
 * Wraps a CssColor and marks it empty when it is the Kind8 keyword. Default holds exactly that
 * keyword and so is empty. When empty, GetValueOrDefault and GetText rebuild the Kind8 value and
 * its name instead of reading the stored one. Equality and hashing combine the empty flag and the
 * stored color.
 */
using System;

internal struct OptionalValue : IEquatable<OptionalValue>, ICssValue
{
	/// <summary>
	/// 0 means empty and 1 means a real value. It is set once, from the color passed to the
	/// constructor.
	/// </summary>
	private readonly byte state;
	private readonly CssColor value;

	private OptionalValue(CssColor value)
	{
		if (value.IsKeyword() && value.GetKind() == ValueKind.Kind8)
		{
			state = 0;
		}
		else
		{
			state = 1;
		}
		this.value = value;
	}

	public static readonly OptionalValue Default = new OptionalValue(CssColor.FromKind(ValueKind.Kind8));

	public CssProperty GetEmptyKind()
	{
		return CssProperty.Float;
	}

	public bool IsEmpty()
	{
		return state == 0;
	}

	public CssColor GetValueOrDefault()
	{
		if (IsEmpty())
		{
			// A fresh Kind8 color is returned, so callers never see the stored value of an empty
			// instance.
			return CssColor.FromKind(ValueKind.Kind8);
		}
		return value;
	}

	public string GetText()
	{
		if (IsEmpty())
		{
			return ValueKind.Kind8.GetName();
		}
		return value.ToString();
	}

	public bool Equals(OptionalValue other)
	{
		return state == other.state && value == other.value;
	}

	public override bool Equals(object other)
	{
		if (Validation.IsNull(other))
		{
			return false;
		}
		return other is OptionalValue && Equals((OptionalValue)other);
	}

	public override int GetHashCode()
	{
		return state.GetHashCode() * 397 ^ value.GetHashCode();
	}

	public static bool operator ==(OptionalValue left, OptionalValue right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(OptionalValue left, OptionalValue right)
	{
		return !left.Equals(right);
	}

	public static OptionalValue FromValue(CssColor value)
	{
		return new OptionalValue(value);
	}
}
