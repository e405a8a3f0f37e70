/*
 * Orders strings naturally: digit runs compare by numeric value and letters compare regardless of
 * case. CompareNatural walks both strings with paired indexes. It hands each pair of digit runs to
 * CompareNumbers, which uses ScanNumber to find each run's end and first significant digit.
 * CompareNumbers then leaves both indexes on the runs' last digits, so the shared increment steps
 * past them.
 */
using System;
using System.Collections.Generic;

internal sealed class NaturalStringComparer : Comparer<string>
{
	public override int Compare(string left, string right)
	{
		return CompareNatural(left, right);
	}

	/// <summary>
	/// A null sorts before any string, and an empty string sorts before any non-empty one.
	/// </summary>
	public static int CompareNatural(string left, string right)
	{
		if (left == null && right == null)
		{
			return 0;
		}
		if (left == null)
		{
			return -1;
		}
		if (right == null)
		{
			return 1;
		}
		if (left.Equals(string.Empty) && right.Equals(string.Empty))
		{
			return 0;
		}
		if (left.Equals(string.Empty))
		{
			return -1;
		}
		if (right.Equals(string.Empty))
		{
			return 1;
		}
		// A string that starts with a non-alphanumeric character sorts before one that starts with
		// a letter or digit.
		bool leftStartsAlphanumeric = char.IsLetterOrDigit(left, 0);
		bool rightStartsAlphanumeric = char.IsLetterOrDigit(right, 0);
		if (leftStartsAlphanumeric && !rightStartsAlphanumeric)
		{
			return 1;
		}
		if (!leftStartsAlphanumeric && rightStartsAlphanumeric)
		{
			return -1;
		}
		int leftIndex = 0;
		int rightIndex = 0;
		int result = 0;
		do
		{
			bool leftIsDigit = char.IsDigit(left, leftIndex);
			bool rightIsDigit = char.IsDigit(right, rightIndex);
			if (!leftIsDigit && !rightIsDigit)
			{
				bool leftIsLetter = char.IsLetter(left, leftIndex);
				bool rightIsLetter = char.IsLetter(right, rightIndex);
				if ((leftIsLetter && rightIsLetter) || (!leftIsLetter && !rightIsLetter))
				{
					if (leftIsLetter && rightIsLetter)
					{
						result = char.ToLower(left[leftIndex]).CompareTo(char.ToLower(right[rightIndex]));
					}
					else
					{
						result = left[leftIndex].CompareTo(right[rightIndex]);
					}
					if (result != 0)
					{
						return result;
					}
				}
				else
				{
					// When one character is a letter and the other is not, the non-letter sorts
					// first.
					if (!leftIsLetter && rightIsLetter)
					{
						return -1;
					}
					if (leftIsLetter && !rightIsLetter)
					{
						return 1;
					}
				}
			}
			else if (leftIsDigit && rightIsDigit)
			{
				result = CompareNumbers(left, ref leftIndex, right, ref rightIndex);
				if (result != 0)
				{
					return result;
				}
			}
			else
			{
				// When only one side is a digit, that side sorts first.
				if (leftIsDigit)
				{
					return -1;
				}
				if (rightIsDigit)
				{
					return 1;
				}
			}
			leftIndex++;
			rightIndex++;
			// If both strings run out together they are equal, and if only the left runs out it
			// sorts first. When the right runs out first, the loop ends and 1 is returned.
			if (leftIndex >= left.Length && rightIndex >= right.Length)
			{
				return 0;
			}
			if (leftIndex >= left.Length)
			{
				return -1;
			}
		}
		while (rightIndex < right.Length);
		return 1;
	}

	private static int CompareNumbers(string left, ref int leftIndex, string right, ref int rightIndex)
	{
		int leftStart = leftIndex;
		int rightStart = rightIndex;
		int leftEnd = leftIndex;
		int rightEnd = rightIndex;
		ScanNumber(left, leftIndex, ref leftEnd, ref leftStart);
		ScanNumber(right, rightIndex, ref rightEnd, ref rightStart);
		int leftOrigin = leftIndex;
		leftIndex = leftEnd - 1;
		int rightOrigin = rightIndex;
		rightIndex = rightEnd - 1;
		int leftLength = leftEnd - leftStart;
		int rightLength = rightEnd - rightStart;
		// Leading zeros are ignored here, so "file2" sorts before "file10": 2 has one significant
		// digit and 10 has two.
		if (leftLength < rightLength)
		{
			return -1;
		}
		if (leftLength > rightLength)
		{
			return 1;
		}
		int result;
		for (int i = leftStart; i <= leftIndex; i++)
		{
			result = left[i].CompareTo(right[rightStart]);
			if (result != 0)
			{
				return result;
			}
			rightStart++;
		}
		// Equal values fall back to total run length. "007" and "7" both have "7" as significant
		// text, and the three-digit run sorts after.
		int leftTotal = leftEnd - leftOrigin;
		int rightTotal = rightEnd - rightOrigin;
		if (leftTotal == rightTotal)
		{
			return 0;
		}
		if (leftTotal > rightTotal)
		{
			return 1;
		}
		return -1;
	}

	/// <summary>
	/// Moves end past every digit from start, stopping at the string's end, and moves
	/// significantStart past leading zeros. For "00" it lands on end, giving zero significant
	/// length.
	/// </summary>
	private static void ScanNumber(string text, int start, ref int end, ref int significantStart)
	{
		significantStart = start;
		end = start;
		bool inLeadingZeros = true;
		while (char.IsDigit(text, end))
		{
			if (inLeadingZeros && text[end].Equals('0'))
			{
				significantStart++;
			}
			else
			{
				inLeadingZeros = false;
			}
			end++;
			if (end >= text.Length)
			{
				break;
			}
		}
	}
}
