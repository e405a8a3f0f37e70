/*
 * Immutable CSS height, min-height or max-height declaration holding a Length and a kind of 0, 1
 * or 2. The three factory methods run ValidateLength before building, and Key joins the property
 * name chosen by kind with the serialized length, so kind 2 yields "max-height: " followed by the
 * length text. Equality and the hash combine both fields.
 */
using System;
using System.Diagnostics;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal struct HeightValue : IKeyedValue, IKeyedBase, IEquatable<IKeyedBase>, IEquatable<HeightValue>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Length length;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte kind;

	private HeightValue(Length length, byte kind)
	{
		this.length = length;
		this.kind = kind;
	}

	/// <summary>
	/// True only for values from CreateMinHeight (kind 1); IsEmptyValue is likewise true only for
	/// CreateMaxHeight (kind 2).
	/// </summary>
	public bool IsValid()
	{
		return kind == 1;
	}

	public bool IsEmptyValue()
	{
		return kind == 2;
	}

	private string GetPropertyName()
	{
		if (kind == 1)
		{
			return "min-height";
		}
		if (kind == 2)
		{
			return "max-height";
		}
		// Kind 0, which also covers a default-constructed struct, maps to height.
		return "height";
	}

	public string Namespace()
	{
		return length.SerializeDefault();
	}

	public string Key()
	{
		return GetPropertyName() + ": " + Namespace();
	}

	public bool Equals(IKeyedBase other)
	{
		IKeyedBase keyed = other;
		if (!(keyed is HeightValue))
		{
			return false;
		}
		return Equals((HeightValue)keyed);
	}

	public bool Equals(HeightValue other)
	{
		if (length.Equals(other.length))
		{
			return kind == other.kind;
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (!(obj is HeightValue))
		{
			return false;
		}
		return Equals((HeightValue)obj);
	}

	public override int GetHashCode()
	{
		return (length.GetHashCode() * 397) ^ kind.GetHashCode();
	}

	/// <summary>
	/// Rejects a unitless zero, any other unitless number and percentages, so only lengths with a
	/// non-percent unit are accepted.
	/// </summary>
	private static void ValidateLength(Length value)
	{
		if (value.IsUnitlessZero)
		{
			throw new ArgumentException("Value cannot be a unitless zero", "value");
		}
		if (value.UnitType == Length.Unit.None)
		{
			throw new ArgumentException("Value cannot be a unitless quantity", "value");
		}
		if (value.UnitType == Length.Unit.Percent)
		{
			throw new ArgumentException("Value cannot be a percentage", "value");
		}
	}

	public static HeightValue CreateHeight(Length value)
	{
		ValidateLength(value);
		return new HeightValue(value, 0);
	}

	public static HeightValue CreateMinHeight(Length value)
	{
		ValidateLength(value);
		return new HeightValue(value, 1);
	}

	public static HeightValue CreateMaxHeight(Length value)
	{
		ValidateLength(value);
		return new HeightValue(value, 2);
	}
}
