/*
 * Immutable key of five strings with value equality: two keys are equal only when all five parts
 * match ordinally, and the hash mixes all five. The three-argument constructor fills the last two
 * parts with empty strings, so it equals a five-argument key whose last two parts are empty or
 * null.
 */
using System;

internal sealed class CompositeKey
{
	private readonly string firstPart;

	private readonly string secondPart;

	private readonly string thirdPart;

	private readonly string fourthPart;

	private readonly string fifthPart;

	internal CompositeKey(string range, string startPosition, string endPosition)
		: this(range, startPosition, endPosition, string.Empty, string.Empty)
	{
	}

	internal CompositeKey(string range, string startPosition, string endPosition, string startBookmarkName, string endBookmarkName)
	{
		firstPart = range;
		secondPart = startPosition;
		thirdPart = endPosition;
		// Null bookmark names become empty, so null and "" compare equal and hashing never meets a
		// null here. The first three parts are stored as given, and GetHashCode calls GetHashCode
		// on each of them.
		fourthPart = startBookmarkName ?? string.Empty;
		fifthPart = endBookmarkName ?? string.Empty;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return PartsEqual((CompositeKey)obj);
	}

	public override int GetHashCode()
	{
		// Each step multiplies by 397 and XORs in the next part's hash; overflow wraps in the
		// default unchecked context.
		int result = ((((GetFirstPart().GetHashCode() * 397) ^ GetSecondPart().GetHashCode()) * 397) ^ GetThirdPart().GetHashCode()) * 397;
		result = (result ^ GetFourthPart().GetHashCode()) * 397;
		return result ^ GetFifthPart().GetHashCode();
	}

	protected bool PartsEqual(CompositeKey other)
	{
		if (string.Equals(GetFirstPart(), other.GetFirstPart(), StringComparison.Ordinal) && string.Equals(GetSecondPart(), other.GetSecondPart(), StringComparison.Ordinal) && string.Equals(GetThirdPart(), other.GetThirdPart(), StringComparison.Ordinal) && string.Equals(GetFourthPart(), other.GetFourthPart(), StringComparison.Ordinal))
		{
			return string.Equals(GetFifthPart(), other.GetFifthPart(), StringComparison.Ordinal);
		}
		return false;
	}

	internal string GetFirstPart()
	{
		return firstPart;
	}

	internal string GetSecondPart()
	{
		return secondPart;
	}

	internal string GetThirdPart()
	{
		return thirdPart;
	}

	internal string GetFourthPart()
	{
		return fourthPart;
	}

	internal string GetFifthPart()
	{
		return fifthPart;
	}
}
