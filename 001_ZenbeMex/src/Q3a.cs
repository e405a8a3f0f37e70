/*
 * Keeps distinct strings in insertion order and maps each string to its index and back.
 */
using System;
using System.Collections.Specialized;

internal sealed class Q3a
{
    private readonly StringCollection items = new StringCollection();

    internal int b(string value)
    {
        if (!VO.d(value))
        {
            throw new ArgumentNullException(iEb.i(-612574143));
        }
        // A repeated value returns its earlier index instead of being added again; a value VO.d
        // rejects throws first.
        int num = items.IndexOf(value);
        if (num == -1)
        {
            return items.Add(value);
        }
        return num;
    }

    internal string this[int index]
    {
        get
        {
            // Out-of-range indexes, negatives included, give an empty string instead of throwing.
            string result = string.Empty;
            int count = this.e();
            if (index < count && index >= 0)
            {
                result = items[index];
            }
            return result;
        }
    }

    internal StringCollection d()
    {
        return items;
    }

    internal int e()
    {
        return items.Count;
    }
}
