/*
 * Builds filters that accept a table when its GetDepth value is in a given set of integers. The
 * array is copied into a list, so later changes to it do not affect the filter, and an empty set
 * matches nothing.
 */
using System.Collections.Generic;

internal abstract class ValueFilter
{
    public abstract bool Matches(IDataTable table);

    public static ValueFilter FromValues(int[] values)
    {
        return new ArrayFilter(values);
    }

    private sealed class ArrayFilter : ValueFilter
    {
        private List<int> values;

        public ArrayFilter(params int[] values)
        {
            this.values = new List<int>(values);
        }

        public override bool Matches(IDataTable table)
        {
            return values.IndexOf(table.GetDepth()) != -1;
        }
    }
}
