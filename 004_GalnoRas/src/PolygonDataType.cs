/*
 * Represents a CSS polygon() shape value: a fill rule plus a non-empty list of positions. It
 * serializes back to polygon() text and compares by fill rule and the ordered points. Every
 * equality entry point goes through AreEqual.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal sealed class PolygonDataType : ICssValue2, ICssDataType, IEquatable<ICssDataType>, IEquatable<PolygonDataType>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FillRule2 fillRule;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly NonEmptyList<CssPosition3> points;

	public PolygonDataType(CssPosition3 point)
	{
		points = new NonEmptyList<CssPosition3>(point);
	}

	public PolygonDataType(FillRule2 fillingRule, CssPosition3 point)
	{
		// Rejects integer values cast to FillRule2 that name no defined member, so this
		// constructor cannot store an undefined rule.
		if (!Enum.IsDefined(typeof(FillRule2), fillingRule))
		{
			throw new InvalidEnumArgumentException("fillingRule", (int)fillingRule, typeof(FillRule2));
		}
		fillRule = fillingRule;
		points = new NonEmptyList<CssPosition3>(point);
	}

	public FillRule2 GetFillRule()
	{
		return fillRule;
	}

	public void SetFillRule(FillRule2 value)
	{
		if (!Enum.IsDefined(typeof(FillRule2), value))
		{
			throw new InvalidEnumArgumentException("value", (int)value, typeof(FillRule2));
		}
		fillRule = value;
	}

	public NonEmptyList<CssPosition3> GetPoints()
	{
		return points;
	}

	/// <summary>
	/// A value counts as default only for the NonZero rule with exactly one point that is itself
	/// default.
	/// </summary>
	public bool IsDefault()
	{
		if (fillRule == FillRule2.NonZero && points.Count == 1)
		{
			return points.First().IsDefault();
		}
		return false;
	}

	public string SerializeDefault()
	{
		StringBuilder stringBuilder = StringBuilderPool.Acquire();
		stringBuilder.Append(points.First().SerializeDefault());
		for (int i = 1; i < points.Count; i++)
		{
			stringBuilder.Append(", ");
			stringBuilder.Append(points[i].SerializeDefault());
		}
		// The fill rule is written only when it is EvenOdd, so NonZero stays implicit. For
		// example, EvenOdd with points A and B gives polygon(evenodd, A, B).
		return string.Format("polygon({0}{1})", (fillRule == FillRule2.EvenOdd) ? "evenodd, " : string.Empty, StringBuilderPool.ToStringAndRelease(stringBuilder));
	}

	private static bool AreEqual(PolygonDataType a, PolygonDataType b)
	{
		if ((object)a == b)
		{
			return true;
		}
		if ((object)a == null || (object)b == null)
		{
			return false;
		}
		if (a.fillRule != b.fillRule)
		{
			return false;
		}
		if (a.points.Count != b.points.Count)
		{
			return false;
		}
		for (int i = 0; i < a.points.Count; i++)
		{
			CssPosition3 first = a.points[i];
			CssPosition3 second = b.points[i];
			// Points are compared in order, so the same points in a different order are unequal.
			if (first != second)
			{
				return false;
			}
		}
		return true;
	}

	public bool Equals(PolygonDataType other)
	{
		return AreEqual(this, other);
	}

	public bool Equals(ICssDataType other)
	{
		return AreEqual(this, other as PolygonDataType);
	}

	public bool IsEqualTo(ICssValue2 other)
	{
		return AreEqual(this, other as PolygonDataType);
	}

	public override bool Equals(object obj)
	{
		return AreEqual(this, obj as PolygonDataType);
	}

	public override int GetHashCode()
	{
		// Hashes only the rule and the point count. Values that AreEqual accepts share both, so
		// equal values get equal hashes.
		return ((int)fillRule * 397) ^ points.Count;
	}

	public static bool operator ==(PolygonDataType a, PolygonDataType b)
	{
		return AreEqual(a, b);
	}

	public static bool operator !=(PolygonDataType a, PolygonDataType b)
	{
		return !AreEqual(a, b);
	}
}
