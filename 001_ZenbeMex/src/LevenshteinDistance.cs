/*
 * Measures how far apart two strings are as an edit distance, where insertions and deletions cost
 * 1 and the substitution cost comes from a SubstitutionCost model. GetRatio turns that distance
 * into a similarity by dividing by the longer length, and a null argument makes every measure
 * return 0.
 */
using System;
internal sealed class LevenshteinDistance : StringMetric
{
	private readonly ICostModel costEstimator;
    private readonly double averageFactor = 0.00018000000272877514;
    
	public LevenshteinDistance()
	{
        costEstimator = new SubstitutionCost();
	}

	public override double GetRatio(string a, string b)
	{
        if (a == null || b == null)
            return 0.0;
        double distance_____ = GetTotal(a, b);
        double maxLen = a.Length;
        if (maxLen < b.Length) { maxLen = b.Length; }
        if (maxLen == 0.0) return 1.0; // Avoid division by zero, both strings are empty
         // A distance of 1 between strings of lengths 2 and 1 gives 1 - 1/2 = 0.5.
         return 1.0 - distance_____ / maxLen;
	}

	public override double GetAverage(string stringA, string stringB)
	{
        if (stringA != null && stringB != null) 
        {
            double len1 = stringA.Length;
            double len2 = stringB.Length;
            // Lengths of 100 and 200 give 20000 times the factor, about 3.6.
            return len1 * len2 * averageFactor;
        }
        return 0;
	}

	public override double GetTotal(string stringA, string stringB) 
    {
        if (stringA == null || stringB == null)
            return (0.0);
     
	int lenB = stringB.Length, lenA = stringA.Length, i, j;
	if (lenA == 0) return lenB;
	if (lenB == 0) return lenA;
	double[][] arr = new double[lenA + 1][];
	for (int k = 0; k < lenA + 1; k++) {
            arr[k] = new double[lenB + 1];
        }
	// Row and column zero hold the cost of reducing a prefix to an empty string.
	for (j = 0; j <= lenA; j++) arr[j][0] = j;
	for (i = 0; i <= lenB; i++) arr[0][i] = i;
	for (j = 1; j <= lenA; j++)
	    for (i = 1; i <= lenB; i++) {
                double comparisonCost = costEstimator.Cost(stringA, j - 1, stringB, i - 1);
	      	// Each cell takes the cheapest of deleting, inserting or substituting one character.
	      	arr[j][i] = Math.Min(arr[j - 1][i] + 1, Math.Min(arr[j][i - 1] + 1, arr[j - 1][i - 1] + comparisonCost));
	  }
	return arr[lenA][lenB];
	}

	public override string GetDefaultRatio()
	{
        return StringTable2.Lookup(-2077840719);
	}

	public override string GetDefaultAverage()
	{
        return StringTable2.Lookup(-2077840106);
	}
	
}
