using System.Collections.Generic;

internal sealed class MathUtils
{
    /// <summary>
    /// Returns the value decremented by one, or zero when it is not above one.
    /// </summary>
    /// <param name="val">Value</param>
    /// <returns>val - 1 or 0</returns>
    public static int DecrementOrZero(int val)
    {
        // Any value of 1 or below, including negatives, gives 0.
        if (val <= 1)
        {
            return 0;
        }
        else
        {
            return val - 1;
        }
    }

    /// <summary>
    /// Returns n + 1 when n is below v, otherwise v.
    /// </summary>
    /// <param name="n">Input value</param>
    /// <param name="v">Upper bound</param>
    /// <returns>n + 1 or v</returns>
    public static int IncrementIfBelow(int n, int v)
    {
        // Steps n toward v without going past it. Any n at or above v returns v, so
        // IncrementIfBelow(9, 5) is 5.
        return n >= v ? v : n + 1;
    }

    /// <summary>
    /// Sums the values of the dictionary.
    /// </summary>
    /// <param name="norms">Values to sum</param>
    /// <returns>Sum of the values</returns>
    public static double Sum(Dictionary<int, double> norms)
    {
        // An empty dictionary returns 0.
        double resultVector = 0;
        foreach(KeyValuePair<int, double> n in norms)
        {
            resultVector += n.Value;
        }
        return resultVector;
    }

    public static double Sum(double[] v)
    {
        double resultVector = 0;
        foreach (double n in v)
        {
            resultVector += n;
        }
        return resultVector;
    }

    public static double Sum(int[] v)
    {
        // The sum is built in a long and only converted to double when it is returned.
        long resultVector = 0;
        foreach (int n in v)
        {
            resultVector += n;
        }
        return resultVector;
    }
}
