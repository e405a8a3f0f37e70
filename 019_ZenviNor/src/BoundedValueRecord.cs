/*
 * Holds two integer indices limited to -128..127 and a float percentage limited to 0..100, on top
 * of a KeyedItem. Every setter runs its range check before assigning. The constructor checks all
 * three arguments first, so a bad argument throws ArgumentOutOfRangeException before any field is
 * set. ToString extends the base text with one line per value.
 */
using System;
using System.Text;

internal sealed class BoundedValueRecord : KeyedItem
{
	/// <summary>
	/// Arguments are checked in the order primary, secondary, percent, so with leaderLineType 200
	/// and distOfLeaderLine 150 the exception reports the primary index.
	/// </summary>
	public BoundedValueRecord(int leaderLineType, int leaderIndex, float distOfLeaderLine)
	{
		ValidatePrimaryIndex(ResourceStrings2.GetString(-923306869), leaderLineType);
		ValidateSecondaryIndex(ResourceStrings2.GetString(-923277291), leaderIndex);
		ValidatePercent(ResourceStrings2.GetString(-923277291), distOfLeaderLine);
		SetPrimaryIndex(leaderLineType);
		SetSecondaryIndex(leaderIndex);
		SetPercent(distOfLeaderLine);
	}

	public int GetPrimaryIndex()
	{
		return primaryIndex;
	}

	public void SetPrimaryIndex(int value)
	{
		ValidatePrimaryIndex(ResourceStrings2.GetString(-923306869), value);
		primaryIndex = value;
	}

	public int GetSecondaryIndex()
	{
		return secondaryIndex;
	}

	public void SetSecondaryIndex(int value)
	{
		ValidateSecondaryIndex(ResourceStrings2.GetString(-923277291), value);
		secondaryIndex = value;
	}

	public float GetPercent()
	{
		return percent;
	}

	public void SetPercent(float value)
	{
		ValidatePercent(ResourceStrings2.GetString(-923300909), value);
		percent = value;
	}

	private void ValidatePrimaryIndex(string argumentName, int value)
	{
		// Both bounds are inclusive: -128 and 127 pass, while 128 and -129 throw with a message
		// built from the argument name and both bounds.
		if (value < -128 || value > 127)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923402266), string.Format(ResourceStrings2.GetString(-923402644), argumentName, -128, 127));
		}
	}

	private void ValidateSecondaryIndex(string argumentName, int value)
	{
		if (value < -128 || value > 127)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923402261), string.Format(ResourceStrings2.GetString(-923402644), argumentName, -128, 127));
		}
	}

	private void ValidatePercent(string argumentName, float value)
	{
		// Both bounds are inclusive, so 0 and 100 pass and 100.5 throws; NaN fails both
		// comparisons and is accepted.
		if (value < 0f || value > 100f)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923402256), string.Format(ResourceStrings2.GetString(-923402644), argumentName, 0f, 100f));
		}
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(base.ToString());
		// Each line uses one shared format pattern, filled with a label, the value's text and a
		// newline character.
		stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923402299), GetPrimaryIndex().ToString(), '\n');
		stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923402296), GetSecondaryIndex().ToString(), '\n');
		stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923402277), GetPercent().ToString(), '\n');
		return stringBuilder.ToString();
	}

	private int primaryIndex;

	private int secondaryIndex;

	private float percent;
}
