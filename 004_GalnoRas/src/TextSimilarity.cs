/*
 * Scores how alike two strings are, from 0 to 100. It splits both into tokens with a regex,
 * computes the token-level edit distance, and scales that distance by the longer token count.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal static class TextSimilarity
{
    internal static int ComputeSimilarity(string source, string target, System.Text.RegularExpressions.Regex regex)
    {
        TextSplitter splitter = new TextSplitter();
        IList<string> tokenSource = splitter.SplitByRegex(source, regex), tokenTarget = splitter.SplitByRegex(target, regex);
        int m = tokenSource.Count, n = tokenTarget.Count;
        // -999 means no shortcut applies. Equal strings give 100; otherwise, an empty token list
        // on either side gives 0.
        int result = CheckTrivialCases(source, target, m, n);
        if (result != -999) return result;
        int[] array1 = new int[m + 1], array2 = new int[m + 1];
        for (int ind = 1; ind <= m; ind++) array1[ind] = ind;
        // The two rows are swapped after each target token, so array1[m] ends as the distance;
        // equal tokens cost 0 to substitute.
        for (int outd = 1; outd <= n; outd++) { array2[0] = outd; string Temp = tokenTarget[outd - 1]; for (int inc = 1; inc <= m; inc++) { int Cost = tokenSource[inc - 1] == Temp ? 0 : 1, Min1 = array1[inc] + 1, Min2 = array2[inc - 1] + 1, Min3 = array1[inc - 1] + Cost; TakeMinimum(Min2, Min3, ref Min1); array2[inc] = Min1; } int[] tmp = array1; array1 = array2; array2 = tmp; }
        int maxLen = Math.Max(m, n);
        // With integer math, tokens a b c against a x c give distance 1, so the score is 100 -
        // 100*1/3 = 67.
        return 100 - 100 * array1[m] / maxLen;
    }

    private static void TakeMinimum(int aIn, int bIn, ref int cVal)
    {
        int a = aIn;
        if (a < cVal) cVal = a;
        int b = bIn;
        if (b < cVal) cVal = b;
    }

    private static int CheckTrivialCases(string s, string t, int n, int m)
    {
        if (s == t) return 100;
        if (n == 0 || m == 0) return 0;
        return -999;
    }
}
