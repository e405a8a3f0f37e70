/*
 * Scores two strings from 0 to 1 by the characters they share within a window around each position
 * and by how many of those shared characters line up. GetRatio collects the shared characters in
 * both directions and compares them; GetTotal returns the same score, and GetAverage returns a
 * cost that grows with the product of the lengths.
 */
using System;

/// <summary>
/// Compares strings by the characters they have in common.
/// </summary>
internal sealed class CommonCharacterSimilarity : StringMetric
{
	private readonly double mCostFactor = 0.000041200000850949436;

	/// <summary>
	/// Creates new instance.
	/// </summary>
	public CommonCharacterSimilarity()
	{
	}

	/// <summary>
	/// For each char of source, takes the first unmarked equal char of target whose index j lies in
	/// [i - range, i + range). The matched slot in the copy is overwritten with '#' so it cannot
	/// match twice. The result holds the matched chars in source order.
	/// </summary>
	private static System.Text.StringBuilder CollectCommonCharacters(string source, string target, int range)
	{
		if (source == null || target == null)
			return null;

		int i, j;

		System.Text.StringBuilder common = new System.Text.StringBuilder();
		System.Text.StringBuilder remaining = new System.Text.StringBuilder(target);

		for ( i = 0; i < source.Length; i++ )
		{
			char current = source [ i ];
			bool found = false;

			for ( j = Math.Max( 0, i - range); !found && j < Math.Min( i + range, target.Length); j++ )
			{
				if (remaining[ j ] == current)
				{
					found = true;
					common.Append( current );
					remaining[ j ] = '#';
				}
			}
		}

		return common;
	}

	/// <summary>
	/// Compares two strings.
	/// </summary>
	/// <returns>Identity of the strings. 1 - Identical; 0 - Totally different.</returns>
	public override double GetRatio(string seq1, string seq2)
	{
		if (seq1 == null || seq2 == null)
			return 0;

		int commonLength, transpositions, i;
		// For "abc" and "abd": range is 2, both directions give "ab" and nothing is out of order,
		// so the score is 2/9 + 2/9 + 2/6, about 0.78.
		int range = Math.Min( seq1.Length, seq2.Length ) / 2 + 1;

		System.Text.StringBuilder common1 = CollectCommonCharacters( seq1, seq2, range );
		commonLength = common1.Length;

		// An empty string on either side ends here, so two empty strings score 0, not 1.
		if (commonLength == 0)
			return 0;

		System.Text.StringBuilder common2 = CollectCommonCharacters( seq2, seq1, range );

		if (commonLength != common2.Length)
			return 0;

		transpositions = 0;
		for ( i = 0; i < commonLength; i++ )
			if (common1[ i ] != common2[ i ])
				transpositions++;

		// Mismatched positions are halved with integer division, so 3 mismatches count as 1.
		transpositions /= 2;

		return ( double )commonLength / ( 3d * seq1.Length ) + ( double )commonLength / ( 3d * seq2.Length ) + ( double )( commonLength - transpositions ) / ( 3d * commonLength );
	}

	/// <summary>
	/// Returns the cost of comparing two strings.
	/// </summary>
	public override double GetAverage(string seq1, string seq2)
	{
		if (seq1 != null && seq2 != null)
		{
			double length1 = seq1.Length;
			double length2 = seq2.Length;

			// Lengths 10 and 20 give 200 times the factor.
			return length1 * length2 * mCostFactor;
		}

		return 0;
	}

	public override double GetTotal(string seq1, string seq2)
	{
		return GetRatio(seq1, seq2);
	}

	public override string GetDefaultRatio()
	{
		return StringTable2.Lookup(-2077840556);
	}

	public override string GetDefaultAverage()
	{
		return StringTable2.Lookup(-2077840433);
	}
}
