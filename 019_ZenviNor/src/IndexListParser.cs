/*
 * Checks that text is a list of non-negative integers separated by single spaces. The parsed
 * values are stored for GetIndices only when every part succeeds. On any failure the method
 * returns false and the previously stored array stays.
 */
using System;
using System.Globalization;

internal sealed class IndexListParser : NameValidator
{
    private int[] indices;

    internal int[] GetIndices()
    {
        return indices;
    }

    private void SetIndices(int[] value)
    {
        indices = value;
    }

    internal override bool IsValidName(string text)
    {
        try
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            // Splitting on one space keeps empty entries, so a double, leading or trailing space
            // produces an empty part that fails to parse.
            string[] parts = text.Split(' ');
            int[] values = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                int value;
                if (!int.TryParse(parts[i], NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                {
                    return false;
                }

                // One negative value, as in "3 -1", rejects the whole list, while "0" is accepted.
                if (value < 0)
                {
                    return false;
                }

                values[i] = value;
            }

            SetIndices(values);
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
}
