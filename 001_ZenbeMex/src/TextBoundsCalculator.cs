/*
 * Computes width, height, baseline and an absolute offset from two coded value entries, each
 * extended by a padding size. Every metric call builds a PairwiseOperator from the two codes and
 * feeds it both extents afresh, so values and paddings changed later take effect on the next call;
 * both paddings must be set before any metric is read.
 */
using System;

/// <summary>
/// Calculates text bounds from two value entries and their paddings.
/// </summary>
internal sealed class TextBoundsCalculator
{
	public TextBoundsCalculator()
	{
		mFirst = new ValueEntry();
		mSecond = new ValueEntry();
	}

	public float GetWidth()
	{
		return GetOperator().EvaluateFirst(GetFirstExtent(), GetSecondExtent());
	}

	public float GetHeight()
	{
		return GetOperator().EvaluateSecond(GetFirstExtent(), GetSecondExtent());
	}

	public float GetBaseline()
	{
		return GetOperator().EvaluateThird(GetFirstExtent(), GetSecondExtent());
	}

	public float GetAbsoluteOffset()
	{
		// A fourth result of -3.5 is returned as 3.5.
		return Math.Abs(GetOperator().EvaluateFourth(GetFirstExtent(), GetSecondExtent()));
	}

	private PairwiseOperator GetOperator()
	{
		return PairwiseOperator.CreateFor(GetFirst().GetCode(), GetSecond().GetCode());
	}

	private float GetFirstExtent()
	{
		// With a first value of 10 and a start padding size of 2, the first extent is 12.
		return GetFirst().GetValue() + GetStartPadding().GetSize();
	}

	private float GetSecondExtent()
	{
		return GetSecond().GetValue() + GetEndPadding().GetSize();
	}

	public bool ContainsKey(FormatCode code)
	{
		return FindEntry(code) != null;
	}

	public float GetValue(FormatCode code)
	{
		// Throws NullReferenceException for a code held by neither entry, so check ContainsKey
		// first; SetValue instead ignores such a code.
		return FindEntry(code).GetValue();
	}

	public void SetValue(FormatCode code, float value)
	{
		ValueEntry entry = FindEntry(code);
		if (entry != null)
			entry.SetValue(value);
	}

	private ValueEntry FindEntry(FormatCode code)
	{
		// The first entry wins when both carry the same code.
		if (GetFirst().GetCode() == code)
			return GetFirst();

		if (GetSecond().GetCode() == code)
			return GetSecond();

		return null;
	}

	public void ResetValues()
	{
		// Infinity plus any finite padding stays infinite, so both extents are infinite until new
		// values are set.
		GetFirst().SetValue(float.PositiveInfinity);
		GetSecond().SetValue(float.PositiveInfinity);
	}

	public ValueEntry GetFirst()
	{
		return mFirst;
	}

	public ValueEntry GetSecond()
	{
		return mSecond;
	}

	public RunSink GetStartPadding()
	{
		return mStartPadding;
	}

	public void SetStartPadding(RunSink value)
	{
		mStartPadding = value;
	}

	public RunSink GetEndPadding()
	{
		return mEndPadding;
	}

	public void SetEndPadding(RunSink value)
	{
		mEndPadding = value;
	}

	private readonly ValueEntry mFirst;
	private readonly ValueEntry mSecond;
	private RunSink mStartPadding;
	private RunSink mEndPadding;
}
