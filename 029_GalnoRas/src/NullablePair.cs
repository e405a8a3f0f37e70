/*
 * Holds an optional DimensionPair and an optional PositionValue with value equality over both.
 * ToString renders each present part and uses empty text for an absent one. Every Equals overload,
 * IsSameAs and both operators route through AreEqual.
 */
using System;

internal sealed class NullablePair : IRecord, IIdentifier, IEquatable<IIdentifier>, IEquatable<NullablePair>
{
	private DimensionPair? _first;

	private PositionValue? _second;

	public NullablePair()
	{
		_first = default(DimensionPair?);
		_second = default(PositionValue?);
	}

	private NullablePair(DimensionPair? first, PositionValue? second)
	{
		_first = first;
		_second = second;
	}

	public DimensionPair? First()
	{
		return _first;
	}

	public void First(DimensionPair? first)
	{
		_first = first;
	}

	public PositionValue? Second()
	{
		return _second;
	}

	public void Second(PositionValue? second)
	{
		_second = second;
	}

	/// <summary>
	/// True only when both parts are absent, so setting either one makes it false.
	/// </summary>
	public bool IsValid()
	{
		if (!_first.HasValue)
		{
			return !_second.HasValue;
		}
		return false;
	}

	public override string ToString()
	{
		string firstText;
		if (!_first.HasValue)
		{
			firstText = string.Empty;
		}
		else
		{
			DimensionPair first = _first.Value;
			firstText = first.ToString();
		}
		// Only a present second part is passed through its own extra format before the two texts
		// are combined.
		string secondText;
		if (!_second.HasValue)
		{
			secondText = string.Empty;
		}
		else
		{
			string format = StringTable.Lookup(678489639);
			PositionValue second = _second.Value;
			secondText = string.Format(format, second.ToString());
		}
		return string.Format(StringTable.Lookup(678489649), firstText, secondText);
	}

	/// <summary>
	/// Two parts match when both are absent, or both are present and equal by their == operator. A
	/// null on one side alone gives false.
	/// </summary>
	private static bool AreEqual(NullablePair left, NullablePair right)
	{
		if ((object)left == right)
		{
			return true;
		}
		if ((object)left == null || (object)right == null)
		{
			return false;
		}
		DimensionPair? leftFirst = left._first;
		DimensionPair? rightFirst = right._first;
		if (leftFirst.HasValue == rightFirst.HasValue && (!leftFirst.HasValue || leftFirst.GetValueOrDefault() == rightFirst.GetValueOrDefault()))
		{
			PositionValue? leftSecond = left._second;
			PositionValue? rightSecond = right._second;
			if (leftSecond.HasValue != rightSecond.HasValue)
			{
				return false;
			}
			if (!leftSecond.HasValue)
			{
				return true;
			}
			return leftSecond.GetValueOrDefault() == rightSecond.GetValueOrDefault();
		}
		return false;
	}

	public bool Equals(NullablePair other)
	{
		return AreEqual(this, other);
	}

	/// <summary>
	/// The as cast yields null for any other type, so such arguments compare unequal.
	/// </summary>
	public bool Equals(IIdentifier other)
	{
		NullablePair pair = other as NullablePair;
		return AreEqual(this, pair);
	}

	public bool IsSameAs(IRecord other)
	{
		NullablePair pair = other as NullablePair;
		return AreEqual(this, pair);
	}

	public override bool Equals(object obj)
	{
		NullablePair pair = obj as NullablePair;
		return AreEqual(this, pair);
	}

	public static bool operator ==(NullablePair left, NullablePair right)
	{
		return AreEqual(left, right);
	}

	public static bool operator !=(NullablePair left, NullablePair right)
	{
		return !AreEqual(left, right);
	}

	/// <summary>
	/// Builds a pair from both parts at once, since the constructor that takes them is private.
	/// </summary>
	public static NullablePair Create(DimensionPair? first, PositionValue? second)
	{
		return new NullablePair(first, second);
	}
}
