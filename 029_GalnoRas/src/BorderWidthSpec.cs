/*
 * BorderWidthSpec is a mutable record holding an optional length and an optional PositionValue
 * alternate. Its rule is that at least one of the two stays set, with any length non-negative and
 * never a percentage. The default constructor starts with a zero length. SetLength and Create
 * check both rules, while SetAlternate checks only that the pair does not become empty. Every
 * equality entry point, including the interface ones and the operators, funnels into AreEqual,
 * which compares presence first and then values.
 */
using System;

internal sealed class BorderWidthSpec : IRecord, IIdentifier, IEquatable<IIdentifier>, IEquatable<BorderWidthSpec>
{
	private CssLength2? length;

	private PositionValue? alternate;

	/// <summary>
	/// Starts with length zero and no alternate, so the at-least-one rule holds from construction.
	/// </summary>
	internal BorderWidthSpec()
	{
		length = CssLength2.Zero;
	}

	private BorderWidthSpec(CssLength2? lengthValue, PositionValue? alternateValue)
	{
		length = lengthValue;
		alternate = alternateValue;
	}

	internal CssLength2? GetLength()
	{
		return length;
	}

	internal void SetLength(CssLength2? value)
	{
		// Clearing the length is allowed only while an alternate is present. Checking against the
		// current alternate means the order of setter calls matters.
		if (!value.HasValue && !alternate.HasValue)
		{
			throw new ArgumentNullException(StringTable.Lookup(678466788), StringTable.Lookup(678466801));
		}
		if (value.HasValue && value.Value.IsNegative())
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678466659), (object)value.Value, StringTable.Lookup(678466680));
		}
		// Percentages are refused even though they are not negative.
		if (value.HasValue && value.Value.IsPercentage())
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678466644), (object)value.Value, StringTable.Lookup(678488993));
		}
		length = value;
	}

	internal PositionValue? GetAlternate()
	{
		return alternate;
	}

	internal void SetAlternate(PositionValue? value)
	{
		// Only emptiness is checked here; the alternate value itself is stored as given.
		if (!value.HasValue && !length.HasValue)
		{
			throw new ArgumentNullException(StringTable.Lookup(678488980), StringTable.Lookup(678489057));
		}
		alternate = value;
	}

	/// <summary>
	/// True only for a lone zero length. Any alternate, or a nonzero length, gives false.
	/// </summary>
	public bool IsValid()
	{
		if (!alternate.HasValue && length.HasValue)
		{
			return length.Value.IsZero();
		}
		return false;
	}

	public override string ToString()
	{
		// Absent parts become null strings, which choose one of three format shapes below.
		string lengthText = length.HasValue ? length.Value.ToString() : null;
		string alternateText = alternate.HasValue ? alternate.Value.ToString() : null;
		if (lengthText == null && alternateText != null)
		{
			return string.Format(StringTable.Lookup(678488855), (object)alternateText);
		}
		if (lengthText != null && alternateText == null)
		{
			return string.Format(StringTable.Lookup(678488954), (object)lengthText);
		}
		return string.Format(StringTable.Lookup(678488904), (object)lengthText, (object)alternateText);
	}

	/// <summary>
	/// Reference-equal or both null gives true, and exactly one null gives false. After that, the
	/// presence of each field must match before its values are compared.
	/// </summary>
	private static bool AreEqual(BorderWidthSpec first, BorderWidthSpec second)
	{
		if ((object)first == second)
		{
			return true;
		}
		if ((object)first == null || (object)second == null)
		{
			return false;
		}
		if (first.length.HasValue != second.length.HasValue)
		{
			return false;
		}
		if (first.length.HasValue && !(first.length.Value == second.length.Value))
		{
			return false;
		}
		if (first.alternate.HasValue != second.alternate.HasValue)
		{
			return false;
		}
		if (!first.alternate.HasValue)
		{
			return true;
		}
		return first.alternate.Value == second.alternate.Value;
	}

	public bool Equals(BorderWidthSpec other)
	{
		return AreEqual(this, other);
	}

	bool IEquatable<IIdentifier>.Equals(IIdentifier other)
	{
		return EqualsCss(other);
	}

	public bool EqualsCss(IIdentifier other)
	{
		return AreEqual(this, other as BorderWidthSpec);
	}

	public bool IsSameAs(IRecord other)
	{
		return AreEqual(this, other as BorderWidthSpec);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		// A non-BorderWidthSpec object becomes null through the cast and therefore compares
		// unequal.
		return AreEqual(this, obj as BorderWidthSpec);
	}

	public static bool operator ==(BorderWidthSpec left, BorderWidthSpec right)
	{
		return AreEqual(left, right);
	}

	public static bool operator !=(BorderWidthSpec left, BorderWidthSpec right)
	{
		return !AreEqual(left, right);
	}

	/// <summary>
	/// Applies the same checks as SetLength, and also rejects a pair where both parts are null.
	/// </summary>
	public static BorderWidthSpec Create(CssLength2? lengthValue, PositionValue? alternateValue)
	{
		if (!lengthValue.HasValue && !alternateValue.HasValue)
		{
			throw new ArgumentException(StringTable.Lookup(678488919));
		}
		if (lengthValue.HasValue && lengthValue.Value.IsNegative())
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678488716), (object)lengthValue.Value, StringTable.Lookup(678488729));
		}
		if (lengthValue.HasValue && lengthValue.Value.IsPercentage())
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678488821), (object)lengthValue.Value, StringTable.Lookup(678488770));
		}
		return new BorderWidthSpec(lengthValue, alternateValue);
	}
}
