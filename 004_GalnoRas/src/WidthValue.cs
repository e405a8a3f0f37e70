using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

/// <summary>
/// Pairs a CSS length with a kind byte that picks the property name: 1 gives min-width, 2
/// max-width, anything else width. Equality and hashing use both.
/// </summary>
internal struct WidthValue : INamedEquatable, INamed, IEquatable<INamed>, IEquatable<WidthValue>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly CssLength2 value;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte kind;

	private WidthValue(CssLength2 value, byte kind)
	{
		this.value = value;
		this.kind = kind;
	}

	[SpecialName]
	public bool IsMinWidth()
	{
		return kind == 1;
	}

	[SpecialName]
	public bool IsHidden()
	{
		return kind == 2;
	}

	private string GetPropertyName()
	{
		if (kind == 1)
		{
			return "min-width";
		}
		if (kind == 2)
		{
			return "max-width";
		}
		return "width";
	}

	[SpecialName]
	public string ShortName()
	{
		return value.ToString();
	}

	public string FullName()
	{
		return GetPropertyName() + ": " + ShortName();
	}

	public bool Equals(INamed a)
	{
		if (!(a is WidthValue))
		{
			return false;
		}
		return Equals((WidthValue)a);
	}

	public bool Equals(WidthValue a)
	{
		return value.Equals(a.value) && kind == a.kind;
	}

	public override bool Equals(object a)
	{
		if (a == null)
		{
			return false;
		}
		if (!(a is WidthValue))
		{
			return false;
		}
		return Equals((WidthValue)a);
	}

	public override int GetHashCode()
	{
		int num = value.GetHashCode() * 397;
		byte b = kind;
		return num ^ b.GetHashCode();
	}

	/// <summary>
	/// Only lengths with a real unit pass: unitless zero, unitless numbers and percentages are
	/// rejected, each with its own message.
	/// </summary>
	private static void Validate(CssLength2 a)
	{
		if (a.IsUnitlessZero())
		{
			throw new ArgumentException("Value cannot be a unitless zero", "value");
		}
		if (a.GetUnit() == CssLength2.Unit.None)
		{
			throw new ArgumentException("Value cannot be a unitless quantity", "value");
		}
		if (a.GetUnit() == CssLength2.Unit.Percent)
		{
			throw new ArgumentException("Value cannot be a percentage", "value");
		}
	}

	public static WidthValue CreateMinWidth(CssLength2 A_0)
	{
		Validate(A_0);
		return new WidthValue(A_0, 0);
	}

	public static WidthValue CreateMaxWidth(CssLength2 A_0)
	{
		Validate(A_0);
		return new WidthValue(A_0, 1);
	}

	public static WidthValue CreateWidth(CssLength2 A_0)
	{
		Validate(A_0);
		return new WidthValue(A_0, 2);
	}
}
