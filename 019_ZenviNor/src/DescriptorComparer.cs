/*
 * Orders IndexTriple2 values by comparing what their GetFirst calls return.
 */
using System.Collections.Generic;

internal sealed class DescriptorComparer : IComparer<IndexTriple2>
{
    public int Compare(IndexTriple2 x, IndexTriple2 y)
    {
        return x.GetFirst().CompareTo(y.GetFirst());
    }
}
