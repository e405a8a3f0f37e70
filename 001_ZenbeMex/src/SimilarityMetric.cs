/*
 * Scores string similarity in the style of Jaro. It collects characters that match within a
 * window, counts order mismatches, and averages three ratios. ComputeRatio returns the same score.
 * ComputeDistance ignores content and scales the product of the two lengths by a fixed constant.
 */
using System;

internal sealed class SimilarityMetric : StringMetric
{
    private readonly double m_standardLengthOfEnglishWord = 4.1200000850949436E-05;

    public SimilarityMetric()
    {
    }

    /// <summary>
    /// For each character of str1, it looks in str2 from max(0, i - diff) up to but excluding min(i
    /// + diff, length). The first match is taken and overwritten with '#' in a copy, so it cannot
    /// match again.
    /// </summary>
    private static System.Text.StringBuilder GetCommonCharacters(string str1, string str2, int diff)
    {

        if ((str1 == null) || (str2 == null))
        {
            return null;
        }

        System.Text.StringBuilder commonBuilder = new System.Text.StringBuilder();
        System.Text.StringBuilder word2Builder = new System.Text.StringBuilder(str2);

        for (int i = 0; i < str1.Length; i++)
        {
            bool gotchaMatchOnHalf = false;
            char c = str1[i];

            for (int j = System.Math.Max(0, i - diff); !gotchaMatchOnHalf && j < System.Math.Min(i + diff, str2.Length); j++)
            {
                if (word2Builder[j] == c)
                {
                    gotchaMatchOnHalf = true;
                    commonBuilder.Append(c);
                    word2Builder[j] = '#';
                }
            }
        }

        return commonBuilder;
    }

    public override double ComputeScore(string str1, string str2)
    {
        if ((str1 == null) || (str2 == null))
        {
            return 0;
        }

        // Worked case "abcd" against "abdc": the window is 4/2 + 1 = 3. Both match lists have four
        // characters, "abcd" and "abdc".
        int halfLength = System.Math.Min(str1.Length, str2.Length) / 2 + 1;
        System.Text.StringBuilder commonBuilder1 = GetCommonCharacters(str1, str2, halfLength);

        int common1Count = commonBuilder1.Length;

        if (common1Count == 0)
        {
            return 0.0;
        }

        System.Text.StringBuilder commonBuilder2 = GetCommonCharacters(str2, str1, halfLength);

        // Unequal match counts in the two directions give 0 instead of a partial score.
        if (common1Count != commonBuilder2.Length)
        {
            return 0.0;
        }

        int transpositions = 0;

        for (int i = 0; i < common1Count; i++)
        {
            if (commonBuilder1[i] != commonBuilder2[i])
            {
                transpositions++;
            }
        }

        // Integer halving. In the example, 2 differing positions give 1, so the score is 4/12 +
        // 4/12 + 3/12 ≈ 0.917.
        transpositions = transpositions / 2;

        return (common1Count / (3.0 * str1.Length) +
                common1Count / (3.0 * str2.Length) +
                (common1Count - transpositions) / (3.0 * common1Count));
    }

    public override double ComputeDistance(string str1, string str2)
    {
        if ((str1 != null) && (str2 != null))
        {
            double result;

            double len1 = str1.Length;
            double len2 = str2.Length;

            // Depends only on the lengths; lengths 3 and 4 give 12 times the constant.
            result = len1 * len2 * m_standardLengthOfEnglishWord;

            return result;
        }
        else
        {
            return 0;
        }
    }

    public override double ComputeRatio(string str1, string str2)
    {
        return ComputeScore(str1, str2);
    }

    public override string Label
    {
        get { return "Dice"; }
    }

    public override string Tag
    {
        get { return "Dice[batna04]"; }
    }
}
