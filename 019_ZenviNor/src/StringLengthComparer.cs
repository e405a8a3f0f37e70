/*
 * Orders strings by length, shorter first, and breaks ties between equal lengths with
 * culture-sensitive string.Compare. A null argument throws.
 */
using System.Collections.Generic;

internal sealed class StringLengthComparer : IComparer<string>
{
    public int Compare(string left, string right)
    {
        if (left.Length == right.Length)
        {
            return string.Compare(left, right);
        }

        if (left.Length > right.Length)
        {
            return 1;
        }

        return -1;
    }
}
