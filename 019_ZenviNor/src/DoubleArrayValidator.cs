/*
 * Accepts a line of space-separated non-negative numbers whose count is even; on success it keeps
 * the parsed values for GetParsedValues, and a rejected line leaves the earlier values in place.
 */
using System;
using System.Globalization;
using System.Linq;

internal sealed class DoubleArrayValidator : NameValidator
{
    private double[] parsedValues;

    internal double[] GetParsedValues()
    {
        return this.parsedValues;
    }

    private void SetParsedValues(double[] value)
    {
        this.parsedValues = value;
    }

    internal override bool IsValidName(string line)
    {
        try
        {
            if (string.IsNullOrEmpty(line))
            {
                return false;
            }
            string[] array = line.Split(new char[]
            {
                ' '
            });
            // An odd count fails: "1 2 3" gives three tokens and is rejected, while "1 2.5" gives
            // two and is kept as {1, 2.5}.
            if ((array.Length & 1) != 0)
            {
                return false;
            }
            double[] array2 = new double[array.Length];
            for (int i = 0; i < array.Length; i++)
            {
                string s = array[i];
                double num;
                // Two adjacent spaces yield an empty token, which fails to parse and rejects the
                // whole line.
                if (!double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out num))
                {
                    return false;
                }
                if (num < 0.0)
                {
                    return false;
                }
                array2[i] = num;
            }
            this.SetParsedValues(array2);
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }
}
