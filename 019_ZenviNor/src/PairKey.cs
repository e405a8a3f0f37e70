/*
 * Pairs a first item with a text label to form an equatable key, so two keys match only when both
 * parts match. The descriptor formats each part as its own labelled line, and the hash combines
 * both parts so that equal keys hash alike.
 */
using System;

internal sealed class PairKey : BooleanValueBase, IEquatable<PairKey>
{
	private FirstItem first;

	private string label;

	public PairKey(FirstItem firstItem, string text)
	{
		SetFirst(firstItem);
		SetLabel(text);
	}

	public FirstItem GetFirst()
	{
		return first;
	}

	public void SetFirst(FirstItem value)
	{
		first = value;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public override string GetDescriptor()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		// GetFirst is dereferenced by ToString here, so a null first item throws, while a null
		// label formats as empty text.
		stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923404080), GetFirst().ToString(), '\n');
		stringBuilder.AppendFormat(ResourceStrings2.GetString(-923409672), ResourceStrings2.GetString(-923404119), GetLabel(), '\n');
		return stringBuilder.ToString();
	}

	public bool Equals(PairKey other)
	{
		if (other == null)
		{
			return false;
		}
		if (ReferenceEquals(this, other))
		{
			return true;
		}
		// object.Equals and string.Equals both accept nulls, so two keys whose matching parts are
		// both null compare equal.
		return object.Equals(GetFirst(), other.GetFirst()) && string.Equals(GetLabel(), other.GetLabel());
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (ReferenceEquals(this, obj))
		{
			return true;
		}
		return Equals(obj as PairKey);
	}

	public override int GetHashCode()
	{
		int num2 = 0;
		if (GetFirst() != null)
		{
			num2 = GetFirst().GetHashCode();
		}
		// A null part contributes 0. For example, a first hash of 1 and a label hash of 0 give 397
		// ^ 0 = 397.
		int num4 = num2 * 397;
		int num6 = 0;
		if (GetLabel() != null)
		{
			num6 = GetLabel().GetHashCode();
		}
		return num4 ^ num6;
	}
}
